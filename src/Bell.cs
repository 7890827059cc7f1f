using UnityEngine;

public class Bell : MonoBehaviour
{   
    // Start is called before the first frame update
    void Start()
    {
        // Reseeds Unity's global Random, which affects every other caller.
        Random.seed = System.Environment.TickCount;
        iTween.RotateTo(this.gameObject, iTween.Hash("z", -5f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
