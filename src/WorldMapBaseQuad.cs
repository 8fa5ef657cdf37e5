/*
 * Base class of the world-map quad components. Its static configTable maps a name to a parsed
 * TexturePackConfig and is shared by every subclass. LoadPackConfig fills the table from text
 * files, and subclasses override the per-frame UpdateHandler hook.
 */
using System.Collections;
using UnityEngine;
using GameFrameWork;

public class WorldMapBaseQuad : MonoBehaviour
{
    [HideInInspector]
    public static Hashtable configTable = new Hashtable();

    public WorldMapBaseQuad() : base()
    {
    }

    public virtual void UpdateHandler()
    {

    }
    public static void LoadPackConfig(ArrayList urlList, ArrayList nameList)
    {
        // The two lists are matched by index, and Add throws if a name is already present.
        for (int i = 0; i < urlList.Count; i++)
        {
            string configUrl = urlList[i] as string;
            string configName = nameList[i] as string;
            string rawJsonData = AssetManager.LoadTextFileStringSync(configUrl);
            TexturePackConfig temp = new TexturePackConfig(rawJsonData);
            configTable.Add(configName, temp);
        }

    }
}
