/*
 * Keeps one NoticeBoard holder alive across scene loads; any later copy destroys its own
 * GameObject on Start.
 */
using UnityEngine;

public class NoticeBoardMono : MonoBehaviour {
    public NoticeBoard data;
    public static NoticeBoardMono Instance;
    private void Start()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
            Destroy(this.gameObject);
    }
    // Update is called once per frame
    void Update () {
	
	}
}
