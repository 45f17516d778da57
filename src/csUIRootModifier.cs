using UnityEngine;

public class csUIRootModifier : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
    {
		UIRoot root = this.GetComponent<UIRoot>();
        // Applies NGUI constrained scaling on mobile devices before any Start runs.
        root.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
