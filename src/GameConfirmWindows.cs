/*
 * Declares a confirm window that adds nothing beyond the base Windows lifecycle.
 */
using UnityEngine;

public class GameConfirmWindows : Windows {

	UILabel winTitle;
	UILabel content;


	GameObject btnOk;
	GameObject btnCancen;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
}
