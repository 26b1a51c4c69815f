/*
 * After Life seconds, the material alpha falls by FadeSpeed per second and the object is destroyed
 * when it reaches zero; for example, alpha 1 at FadeSpeed 0.5 fades out in 2 seconds.
 */
using UnityEngine;

public class TimedDestroy : MonoBehaviour {
	
	public float Life;	
	public float FadeSpeed = 0.5f;	
	float m_fLifeTick;
	
	bool bFading;
	
	Color m_Colour;
	
	// Use this for initialization
	void Start () {
		
		// Cached once, so any colour change made after Start is overwritten during the fade.
		m_Colour = transform.renderer.material.color;
	}
	
	// Update is called once per frame
	void Update () {
		
		m_fLifeTick += Time.deltaTime;
		
		if(m_fLifeTick >= Life && ! bFading)
		{
			bFading = true;			
		}
		
		if(bFading)
		{
			m_Colour.a -= FadeSpeed * Time.deltaTime;
			transform.renderer.material.color = m_Colour;
			
			if(transform.renderer.material.color.a <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
