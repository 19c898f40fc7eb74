using UnityEngine;

public class CheckChild : MonoBehaviour {

    public Transform[] allChildren;

    void Update()
    {
        // Runs every frame; by default GetComponentsInChildren returns the object itself and its
        // active children only.
        allChildren = gameObject.GetComponentsInChildren<Transform>();

        // The first is itself's transfrom,The second ,Halo's transform
        if (allChildren.Length <= 2)
        {
            gameObject.SetActive(false);
        }
    }
}
