/*
 * Shows timed text messages in a small window anchored to the screen's bottom-right corner.
 * AddMessage queues a message with a lifetime in seconds. Each Update counts every lifetime down,
 * drops the expired ones and sorts the rest so the one with the most time left comes first. OnGUI
 * draws only that first message, and only while any remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class Message{

    public string Text;
    /// <summary>
    /// Holds the seconds left to show the message. A value of exactly 0 survives one more frame,
    /// because only values below 0 are removed.
    /// </summary>
    public float Time;

    public Message(string newText, float newTime)
    {
        Text = newText;
        Time = newTime;
    }

}

public class MessageControl : MonoBehaviour {

    private Vector2 messageScroll;
    private Rect messageWindowRect = new Rect();
	
    private List<Message> Messages = new List<Message>();
	
	private string _msg = string.Empty;
	
	public GUISkin myskin;

    public void AddMessage(string Text, float Time)
    {
        Message newMessage = new Message(Text, Time);
        Messages.Add(newMessage);
    }

    void Start()
    {
        messageWindowRect.width = Screen.width * 0.4f;
    }

    void Update()
    {
        float dtime = Time.deltaTime;
        foreach (Message message in Messages)
        {
            message.Time -= dtime;
        }
        Messages.RemoveAll(
            delegate(Message listMessage)
            {
                return listMessage.Time < 0;
            }
        );
        Messages.Sort(
            delegate(Message listMessage1, Message listMessage2)
            {
                return listMessage2.Time.CompareTo(listMessage1.Time);
            }
        );
        messageWindowRect.x = Screen.width - messageWindowRect.width;
        // The position is recomputed every frame: the right edge sits flush with the screen, and
        // the 84-pixel height sits flush with the bottom.
        messageWindowRect.y = Screen.height - 84;
        messageWindowRect.height = 84;
    }
	
	void OnGUI()
	{
		if(Messages.Count > 0)
		{
			GUI.skin = myskin;
			messageWindowRect = GUI.Window(1, messageWindowRect,
 messageWin, "Description:");
		}
	}
	
	void messageWin(int windowID)
	{
        foreach (Message message in Messages)
        {
			_msg = message.Text;
			break;
        }

        messageScroll = GUILayout.BeginScrollView(messageScroll);
        GUILayout.Label(_msg);
        GUILayout.EndScrollView();
	}
}
