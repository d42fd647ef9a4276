/*
 * Leapfrogs three track segments along z. Each Place method moves one child to tracklength beyond
 * another: one goes after three, two after one, and three after two. Example with tracklength 50
 * and segments at 0, 50 and 100: PlaceChildOneAhead puts child one at 150, after which
 * PlaceChildTwoAhead puts child two at 200.
 */
using UnityEngine;

public class InfiniteCity : MonoBehaviour {

    public GameObject childone;
    public GameObject childtwo;
    public GameObject ChildThree;
    public float tracklength = 50.0f;
    public static InfiniteCity ins;
    // Use this for initialization
    void Start () {
        ins = this;
    }

    public void PlaceChildOneAhead()
    {
        childone.transform.position = GetTrackEndPos3();

    }
    public void PlaceChildTwoAhead()
    {
        childtwo.transform.position = GetTrackEndPos2();
    }
    public void PlaceChildThreeAhead()
    {
        ChildThree.transform.position = GetTrackEndPos();
    }
    public Vector3 GetTrackEndPos()
    {
        Vector3 pos = childtwo.transform.position;
        pos.z += tracklength;
        return pos;
    }
    public Vector3 GetTrackEndPos2()
    {
        Vector3 pos = childone.transform.position;
        pos.z += tracklength;
        return pos;
    }
    public Vector3 GetTrackEndPos3()
    {
        Vector3 pos = ChildThree.transform.position;
        pos.z += tracklength;
        return pos;
    }
}
