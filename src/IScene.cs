/// <summary>
/// 场景接口（LevelManager切换场景时调用）
/// </summary>
public interface IScene
{
    /// <summary>
    /// Every member takes only the isSameScene flag; no scene data is passed.
    /// </summary>
    void BeforeInit(bool isSameScene);

    void Init(bool isSameScene);

    void BeforeDispose(bool isSameScene);

    void Dispose(bool isSameScene);
}
