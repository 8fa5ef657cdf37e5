/*
 * Unity component whose Start and Update bodies are empty, so it does nothing.
 */
using DG.Tweening;
using GameFrameWork;
using UnityEngine;

//管理一些窗口的销毁时机
public class WinDisposeManager : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
