/*
 * Shows dialogue lines one at a time in a Text element, advancing on each next call; after the
 * last line it sets the character's Begging animator flag, rewinds and raises Finish_Convo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AllConversations : MonoBehaviour {

    [SerializeField]
    public TriggerEvent Finish_Convo;

    public GameObject Character;
    public string[] Conversation;


    public Text Convo;
    public GameObject TextEditor;
    public Button NextBtn;

    /// <summary>
    /// Static, so all instances share one index.
    /// </summary>
    static int i;

	 void Start () {
        i = 0;
            Convo.text = Conversation[i];
            i++;

    }

	void Update () {
        
    }

 public void next () {

        if (i != Conversation.Length )
        {                      
            Convo.text = Conversation[i];
            i++;
        }


         else
         {
            
            if(Character != null)
            {
                Character.GetComponent<Animator>().SetBool("Begging", true);
            }
            
            i = 0;
            Finish_Convo.Invoke();
         }
       
    }
    
    [System.Serializable]
    public class TriggerEvent : UnityEvent { }

}
