/*
 * Hides Tears while this component is enabled and shows it again when disabled; a null Tears is
 * ignored.
 */
using UnityEngine;

public class SetTears : MonoBehaviour {
	public GameObject Tears = null;

	// Use this for initialization
	void Start () 
	{
	
	}


	void OnEnable()
	{
		SetTearsEnabled(false);
	}
	
	void OnDisable()
	{
		SetTearsEnabled(true);
	}


	void SetTearsEnabled(bool enable = true)
	{
		if(null != Tears)
		{
			Tears.SetActive(enable);
		}
	}

}
