using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// An asset that holds the list of notice board entries, created from the Messaging menu.
/// </summary>
[CreateAssetMenu(fileName ="NoticeBoard",menuName ="Messaging", order =1)]
public class NoticeBoard : ScriptableObject {
    public List<NoticeBoardContentItem> Content;
}

[System.Serializable]
public class NoticeBoardContentItem
{
    public string EventName = "No Name"; //a description of the event
    public bool DestroyOnRead;
    public float TimeAtStart;
    public float TimeToStayAlive; //Time to stay until the last reader has read it.
    /// <summary>
    /// Readers and AllowedReaders take any Unity Object, so scripts, assets and GameObjects can all
    /// be listed.
    /// </summary>
    public List<Object> Readers = new List<Object>();
    public List<Object> AllowedReaders = new List<Object>();

}
