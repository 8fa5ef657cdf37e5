/*
 * Registers itself with the level manager under its name when constructed. Init sets up the main
 * camera, and the other lifecycle hooks are empty so subclasses can override them.
 */
using UnityEngine;

public class SceneBase : IScene
{
    protected string sceneName = string.Empty;

    public SceneBase(string name)
    {
        sceneName = name;
        LevelManager.instance.AddSVO(name, this);
    }

    public virtual void BeforeInit(bool isSameScene)
    {
    }

    public virtual void Init(bool isSameScene)
    {
        CameraManager.instance.InitMainCamera();
    }

    public virtual void BeforeDispose(bool isSameScene)
    {
    }

    public virtual void Dispose(bool isSameScene)
    {
    }
}
