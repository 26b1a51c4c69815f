/*
 * Blinks the renderer: Update counts m_fTick down and toggles visibility, holding fOnTime while
 * visible and fOffTime while hidden. An iRepetitions of zero blinks until StopFlash. A positive
 * count ends after that many turn-ons, leaving the renderer as bFinishVisible says.
 */
using UnityEngine;

public class Flash : MonoBehaviour {
	public int iRepetitions = 0;
	
	public float fOnTime = 0.05f;
	public float fOffTime = 0.05f;
	
	private float m_fTick = 0.0f;
	
	private int m_iRepsRemaining = 0;
	
	public bool m_bActive = false;
	
	public bool bFinishVisible = true;
	
	// Use this for initialization
	void Start () {
		if(m_bActive)
		{
			StartFlash();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(! m_bActive)
		{
			return;
		}
	
		m_fTick -= Time.deltaTime;
		
		if(m_fTick <= 0)
		{
			if(gameObject.renderer.enabled)
			{
				FlashOff();
			}
			else
			{
				FlashOn();
				
				// Example: with iReps 2, starting visible, the sequence is off, on (1 left), off,
				// on (0 left), then Finish.
				if(iRepetitions > 0)
				{
					m_iRepsRemaining--;
					if(m_iRepsRemaining <= 0)
					{
						Finish();
					}
				}
			}
		}
	}
	
	public void StartFlash()
	{
		StartFlash(fOnTime, fOffTime, iRepetitions, bFinishVisible);
	}
	
	/// <summary>
	/// The renderer is not touched here, so the first toggle depends on its current visibility.
	/// </summary>
	public void StartFlash(float fOn, float fOff, int iReps, bool bFinishVis = true)
	{
		m_fTick = fOn;
		fOnTime = fOn;
		fOffTime = fOff;
		iRepetitions = iReps;
		m_iRepsRemaining = iRepetitions;
		bFinishVisible = bFinishVis;
		m_bActive = true;
	}
	
	public void StopFlash()
	{
		Finish();
	}
	
	void Finish()
	{
		gameObject.renderer.enabled = bFinishVisible;
		m_bActive = false;
	}
	
	void FlashOn()
	{
		gameObject.renderer.enabled = true;
		m_fTick = fOnTime;
	}
	
	void FlashOff()
	{
		gameObject.renderer.enabled = false;
		m_fTick = fOffTime;
	}
	
	public void Remove()
	{
		Finish();
		// Removes only this component; the GameObject remains.
		Destroy(this);
	}
}
