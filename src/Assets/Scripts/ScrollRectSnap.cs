/*
 * Turns a horizontal row of buttons into an endless carousel that snaps to the button nearest a
 * center marker. Each frame, Update measures every button's offset from center and wraps any
 * button more than 30 units away to the other end by one row width (count times spacing). It then
 * picks the nearest button and eases the panel toward it. StartDrag and EndDrag switch the easing
 * off and on. Next, Previous and ScrolToIndex fix the target index and set isScrollIndexSet, which
 * stops Update from re-picking the nearest button until the next StartDrag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour {

	public RectTransform panel;
	public GameObject[] btns;
	public RectTransform center;

	public float[] distances;
	public float[] distanceReposition;

	private bool draging = false;

	private int btnDistanece;
	private int minButtonNum;

	public float scrollVelosity = 0;

	private bool isScrollIndexSet = false;

	void Start () {
		int btnLength = btns.Length;

		distances = new float[btnLength];
		distanceReposition = new float[btnLength];

		// Spacing comes from the first two buttons, so at least two evenly spaced buttons are
		// needed. The value is truncated to an int.
		btnDistanece = (int)Mathf.Abs (btns [1].GetComponent<RectTransform> ().anchoredPosition.x - btns [0].GetComponent<RectTransform> ().anchoredPosition.x);


        // SelectedRoom is read as 1-based: room 1 maps to index 0, and 0 or less wraps to the last
        // button.
        int _pocetni = Interfejs.SelectedRoom - 1 < 0 ? btns.Length -1 : Interfejs.SelectedRoom - 1;
        SetToIndex(_pocetni);
	}

	void Update () 
	{
		for(int i = 0;i < btns.Length;i++)
		{
			distanceReposition [i] = center.GetComponent<RectTransform>().position.x - btns[i].GetComponent<RectTransform>().position.x;
			distances[i] = Mathf.Abs (distanceReposition[i]);	

			// A button more than 30 units left of center moves right by one row width. For
			// example, 5 buttons spaced 200 apart shift by 1000. Offsets use world positions,
			// while the shift is applied to anchored positions.
			if(distanceReposition[i] > 30)
			{
				float curX = btns[i].GetComponent<RectTransform>().anchoredPosition.x;
				float curY = btns[i].GetComponent<RectTransform>().anchoredPosition.y;

				Vector2 newAnchoredPos = new Vector2(curX + (btns.Length  * btnDistanece) , curY);

				btns[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
			}
			else if (distanceReposition[i] < -30)
			{
				float curX = btns[i].GetComponent<RectTransform>().anchoredPosition.x;
				float curY = btns[i].GetComponent<RectTransform>().anchoredPosition.y;
				
				Vector2 newAnchoredPos = new Vector2(curX - (btns.Length  * btnDistanece) , curY);
				
				btns[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
			}		

		}

		float minDistance = Mathf.Min (distances);

		// If two buttons tie, the highest index wins, because the loop keeps overwriting
		// minButtonNum. The scan is skipped entirely once an index has been set.
		for(int a = 0;a < btns.Length && !isScrollIndexSet;a++)
		{
			if(minDistance == distances[a])
			{
				minButtonNum = a;
			}
		}

		// When even the nearest button is over 1.5 units away, the target steps one button. A
		// positive offset (button left of center) calls Next; otherwise Previous is called.
		if(minDistance > 1.5f && !isScrollIndexSet)
		{
			if(distanceReposition[minButtonNum] > 0)
			{
				Next ();
			}
			else
			{
				Previous();
			}
		}

		if(!draging)
		{
			// The panel's x target is minus the button's anchored x, which brings that button to
			// the panel origin.
			LerpToBtn(-btns[minButtonNum].GetComponent<RectTransform> ().anchoredPosition.x);
		}
	}

	void LerpToBtn(float position)
	{
		// Each frame closes 5 × deltaTime of the remaining gap. At 60 fps that is about 8%, so the
		// panel approaches the target without landing on it exactly.
		float newX = Mathf.Lerp (panel.anchoredPosition.x, position, Time.deltaTime*10f / 2);
		Vector2 newPosition = new Vector2 (newX, panel.anchoredPosition.y);
		
		panel.anchoredPosition = newPosition;
	}

	public void StartDrag()
	{
		draging = true;
		isScrollIndexSet = false;
	}

	public void EndDrag()
	{
		draging = false;	
	}


	public int GetCurrentButtonIndex()
	{
		return minButtonNum;
	}

	public void ScrolToIndex(int ind)
	{
		isScrollIndexSet = true;
		minButtonNum = ind;
	}

	public void Next()
	{
        // Increments minButtonNum in place before the modulo. For example, with 5 buttons at index
        // 4, minButtonNum becomes 5, the target becomes 0, and button 1 is shifted right by one
        // row width.
        int _next = (minButtonNum += 1) % btns.Length;
		ScrolToIndex (_next);
        _next++;
        _next = _next % btns.Length;
        float curX = btns[_next].GetComponent<RectTransform>().anchoredPosition.x;
		float curY = btns [_next].GetComponent<RectTransform> ().anchoredPosition.y;
		Vector2 newAnchoredPos = new Vector2(curX + (btns.Length  * btnDistanece) , curY);
		btns[_next].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;

	}

	public void Previous()
	{
        // For example, with 5 buttons at index 0, minButtonNum becomes -1, the target wraps to 4,
        // and button 3 is shifted left by one row width.
        int _prev = (minButtonNum -= 1) < 0 ? btns.Length - 1 : minButtonNum;
        ScrolToIndex(_prev);
        _prev = _prev - 1 < 0 ? btns.Length - 1 : _prev - 1;
        float curX = btns[_prev].GetComponent<RectTransform>().anchoredPosition.x;
        float curY = btns[_prev].GetComponent<RectTransform>().anchoredPosition.y;
        Vector2 newAnchoredPos = new Vector2(curX - (btns.Length * btnDistanece), curY);
        btns[_prev].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
    }

	/// <summary>
	/// Jumps the panel straight to the button with no easing, and leaves isScrollIndexSet
	/// unchanged.
	/// </summary>
	public void SetToIndex(int ind)
	{
		minButtonNum = ind;
		
		float newX = -btns[minButtonNum].GetComponent<RectTransform> ().anchoredPosition.x;
		Vector2 newPosition = new Vector2 (newX, panel.anchoredPosition.y);
		
		panel.anchoredPosition = newPosition;
	}
}
