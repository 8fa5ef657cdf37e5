/// <summary>
/// Shader属性类型（ShaderMotionControl按目标值判断：Color、Vector4为Vector、数字为Float）
/// </summary>
public enum ShaderPropertyType
{
	/// <summary>
	/// Kinds of shader property; ShaderMotionControl's type detection never yields Range or TexEnv.
	/// </summary>
	Color,
	Vector,
	Float,
	Range,
	TexEnv,
}
