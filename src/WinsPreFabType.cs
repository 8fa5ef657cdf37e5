/*
 * Holds one prefab asset path as a string constant.
 */
using GameFrameWork;

public class WinsPreFabType
{
	public const string WAITINGPANEL = "UI/Components/WaitingPanel/WaitingPanel.prefab";
}
