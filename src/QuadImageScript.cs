/*
 * Holds settings for drawing a sprite on a quad mesh: a material, a sprite name, a pixels-per-unit
 * scale and a JSON atlas description. Its Start and Update are empty, so the component only
 * carries data.
 */
using UnityEngine;

/// <summary>
/// Quad Mesh的绘制行为
/// </summary>
public class QuadImageScript : MonoBehaviour
{
    public Material Mat;

    public string SpriteName = string.Empty;

    //像素和世界坐标的单位 ( 在正交摄影机中是一个单位是用过摄影机所显示的高度除他的一半得出的 
    // 例如,	sizeY = Camera.orthographicSize * 2;
    //			intialCamScale = sizeY / (Camera.pixelHeight * 1.0f);
    //始化摄影机的时和对象都是要定到像素  例如Camera.orthographicSize = Camera.pixelHeight / 2 / PixelsPreUnit
    public int PixelsPreUnit = 128;
    // 场景资源数据
    public string SpriteSetting =  "{\"frames\":{\"hai_chengbao10\":{\"frame\":{\"x\":238,\"y\":159,\"w\":224,\"h\":189},\"rotated\":false,\"trimmed\":true,\"spriteSourceSize\":{\"x\":89,\"y\":8,\"w\":224,\"h\":189},\"sourceSize\":{\"w\":410,\"h\":205}},\"hai_chengbao12\":{\"frame\":{\"x\":2,\"y\":2,\"w\":234,\"h\":171},\"rotated\":false,\"trimmed\":true,\"spriteSourceSize\":{\"x\":88,\"y\":17,\"w\":234,\"h\":171},\"sourceSize\":{\"w\":410,\"h\":205}},\"hai_chengbao2\":{\"frame\":{\"x\":2,\"y\":175,\"w\":196,\"h\":139},\"rotated\":false,\"trimmed\":true,\"spriteSourceSize\":{\"x\":104,\"y\":30,\"w\":196,\"h\":139},\"sourceSize\":{\"w\":410,\"h\":205}},\"hai_chengbao4\":{\"frame\":{\"x\":226,\"y\":350,\"w\":196,\"h\":139},\"rotated\":false,\"trimmed\":true,\"spriteSourceSize\":{\"x\":105,\"y\":31,\"w\":196,\"h\":139},\"sourceSize\":{\"w\":410,\"h\":205}},\"hai_chengbao6\":{\"frame\":{\"x\":2,\"y\":350,\"w\":222,\"h\":157},\"rotated\":false,\"trimmed\":true,\"spriteSourceSize\":{\"x\":92,\"y\":24,\"w\":222,\"h\":157},\"sourceSize\":{\"w\":410,\"h\":205}},\"hai_chengbao8\":{\"frame\":{\"x\":238,\"y\":2,\"w\":230,\"h\":155},\"rotated\":false,\"trimmed\":true,\"spriteSourceSize\":{\"x\":84,\"y\":23,\"w\":230,\"h\":155},\"sourceSize\":{\"w\":410,\"h\":205}}},\"meta\":{\"app\":\"http://www.texturepacker.com\",\"version\":\"1.0\",\"image\":\"city.png\",\"format\":\"RGBA8888\",\"size\":{\"w\":512,\"h\":512},\"scale\":\"1\",\"smartupdate\":\"$TexturePacker:SmartUpdate:b6b70e65cbe00d3eb962322324140da7$\"}}";

	// Use this for initialization
	void Start () 
    {
        
	}

	// Update is called once per frame
	void Update () 
    {
	}
}
