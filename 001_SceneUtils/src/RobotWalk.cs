/*
 * Each time this object is enabled, waits eight seconds, then places Truck at pos and shows it,
 * and hides Robot and moves it to pos2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RobotWalk : MonoBehaviour {
    public GameObject Robot;
    public GameObject Truck,pos,pos2;
    private void OnEnable()
    {
        StartCoroutine(StartAgain());
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    IEnumerator StartAgain()
    {
        yield return new WaitForSeconds(8f);
        Truck.transform.position = pos.transform.position;
        Truck.SetActive(true);
        Robot.SetActive(false);
        Robot.transform.position = pos2.transform.position;
    }
}
