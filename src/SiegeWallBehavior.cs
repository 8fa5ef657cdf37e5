/*
 * Lets a ShaderMotionControl animate this wall's material. Awake wires the control's change and
 * read callbacks to the renderer's material, and Update advances the motion every frame.
 */
using System;
using UnityEngine;

public class SiegeWallBehavior : MonoBehaviour
{
    
    ShaderMotionControl _shaderMotionControl;
    MeshRenderer _render;
    void Awake()
    {
        // Awake needs both a MeshRenderer and a ShaderMotionControl on the same GameObject.
        _render = this.GetComponent<MeshRenderer>();
        _shaderMotionControl = this.GetComponent<ShaderMotionControl>();
        _shaderMotionControl.onProtertyChange = OnShaderMotionChange;
        _shaderMotionControl.onGetProtertyValue = OnGetProtertyValue;
    }

    void Update()
    {
        _shaderMotionControl.UpdateMotion();
    }

    void OnShaderMotionChange(ShaderPropertyType protertyType, int protertyId, string protertyName, System.Object shaderValue)
    {
        // Only Float and Color properties are written, and other property types are ignored.
        // Renderer.material gives this wall its own material instance, so the shared material is
        // left unchanged.
        switch (protertyType)
        {
            case ShaderPropertyType.Float:
                // Convert.ToSingle accepts any boxed numeric value, whereas the Color case needs
                // an actual boxed Color.
                float floatValue = Convert.ToSingle(shaderValue);
                _render.material.SetFloat(protertyId, floatValue);
                break;
            case ShaderPropertyType.Color:
                Color colorValue = (Color)shaderValue;
                _render.material.SetColor(protertyId, colorValue);
                break;
        }
    }

    System.Object OnGetProtertyValue(ShaderPropertyType protertyType, int protertyId, string protertyName)
    {
        // Reads a colour for Color properties, otherwise a float.
        if (protertyType == ShaderPropertyType.Color)
            return _render.material.GetColor(protertyId);
        return _render.material.GetFloat(protertyId);
    }
}
