using UnityEngine;

public class Senpuki : MonoBehaviour
{
    public GameObject rotModel;

    public Vector3 rot;
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () {


        // Spins by rot degrees every frame, so the speed scales with frame rate.
        rotModel.transform.Rotate(rot);
	
	}
}
