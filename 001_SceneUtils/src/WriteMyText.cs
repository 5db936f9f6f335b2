/*
 * Types a string into a Text one character at a time as a coroutine, waiting speed seconds between
 * characters, and enables OkBtn after the last one. ChangeValue makes the running loop switch to a
 * 0.015-second delay and disables Skip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class WriteMyText : MonoBehaviour
{
    public GameObject OkBtn;
    bool ChangeSpeed;
    public Button Skip;
    
    public Text obj;
    public string text;
    public float speed = 2;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public IEnumerator writetheText(Text obj, string text, float speed)
    
    {
        string gradualText = string.Empty;
        obj.text = "_";
        for (int i = 0; i < text.Length; i++)
        {

            gradualText += text[i];
            obj.text = gradualText + string.Empty;
            // The flag is used up by the first iteration that sees it, so one Skip press speeds up
            // only the text being typed.
            if(ChangeSpeed==true)
            {
                ChangeSpeed = false;
                speed = 0.015f;
            }
            yield return new WaitForSeconds(speed);
            // This check follows the wait, so OkBtn appears one delay after the last character.
            // For an empty string the loop never runs and OkBtn stays as it was.
            if(i==text.Length-1)
            {
                OkBtn.SetActive(true);
                OkBtn.GetComponent<Button>().interactable = true;
            }
        }
        obj.text = text;
    }

    public void ChangeValue()
    {
        ChangeSpeed = true;
        Skip.interactable = false;
    }
}
