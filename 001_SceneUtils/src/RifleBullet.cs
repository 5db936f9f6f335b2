/*
 * Removes a fired bullet one second after Start unless it hits something first. An object tagged
 * En takes 0.5 damage and plays its bloodSplash particle, and a collider on the IgnoreWallClipping
 * layer simply stops the bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RifleBullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(BulletDestroy());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public IEnumerator BulletDestroy()
    {
        yield return new WaitForSeconds(1f);
        // A deactivated bullet is left in place by this timer.
        if (this.gameObject.activeSelf) {
            DestroyImmediate(this.gameObject);
        }
    }
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "En")
        {
            other.gameObject.GetComponent<EnemHealth>().EnemyDamage(0.5f);
            other.gameObject.transform.Find("bloodSplash").GetComponent<ParticleSystem>().Play();
            Destroy(gameObject);
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("IgnoreWallClipping")) {
            Destroy(gameObject);
        }
    }
}
