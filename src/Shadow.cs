using UnityEngine;

public class Shadow : MonoBehaviour {

    public bool orientShadow = false;

    // The transform that encapsulates this shadow(ie, the player)
    private Transform m_shadowParent;
    private Transform m_trans;

    //max distance the player can be from the level
    public float m_maxDist = 8f;

    // We do our own custom thing here, detach from parent, but then manually position self to be near the parent in the Y axis - since all Z will be chopped off anyways.
	void Start (){
        // On the lowest quality level the shadow is switched off for good, so Update never runs.
        if (QualitySettings.GetQualityLevel() == 0) { gameObject.SetActive(false); return; }
		m_trans = transform;
		m_shadowParent = m_trans.parent;
		// Detached so parent movement no longer carries it; Update copies back only x and z and
		// keeps its own height.
		m_trans.parent = null;
	}
	
    const float Y_THRESHOLD = 20f;

    void Update()
    {
        //destroy self when player parent is destroyed, shouldn't ever occur
        if (m_shadowParent == null)
        {
            Destroy(gameObject);
            return;
        }
        
        //don't draw when the parent object is way above the camera
        if (m_shadowParent.position.y > Y_THRESHOLD)
            return;

        //only copy the x and z coordinates
        m_trans.position = new Vector3(
            m_shadowParent.position.x,
            m_trans.position.y,
            m_shadowParent.position.z
            );

        //fade the bottom of the shadow as the player gets closer
        renderer.material.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), (m_shadowParent.position.y - m_trans.position.y) / m_maxDist);
    }

}
