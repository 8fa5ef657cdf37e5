/*
 * Holds folder names and paths shared by the loading code, plus a helper that maps a file name to
 * its bundle name. Short names such as AB, ABAsset and MulABAsset are relative and are joined to
 * the writable or streaming root by PersistentFileUtil and StreamingFileUtil. The rest are built
 * from Application paths when the static fields are first initialized.
 */
using UnityEngine;

public struct PathData
{

	/// <summary>
	/// Folder under the writable root that PersistentFileUtil.InitDirectory creates, as it does
	/// URL_UNCOMPRESS_ASSET and URL_CSDLL_ASSET.
	/// </summary>
	public static string URL_COMPRESS_ASSET = "AB";

	/// <summary>
	/// Folder under the writable root where MulDecompressUtil writes the unpacked .assetbundles
	/// files.
	/// </summary>
	public static string URL_UNCOMPRESS_ASSET = "ABAsset";

	public static string URL_CUSTOM_ASSET = "CustomDatas";

	/// <summary>
	/// Streaming folder holding the .bigzip archives that MulDecompressUtil reads.
	/// </summary>
	public static string URL_MUL_COMPRESS_ASSET = "MulABAsset";

	public static string URL_PACKAGE_MUL_COMPRESS_ASSET = "MulAB";

	public static string URL_CSDLL_ASSET = "CSDll";

	public static string URL_FIXGAME_FILE = "FixGame.txt";

	public static string URL_LUA_AB_ASSET = "LuaAsset";

	/// <summary>
	/// Same text as URL_UNCOMPRESS_ASSET.
	/// </summary>
	public static string MAIN_FEAST_NAME = "ABAsset";

	public static string URL_RESOURCES = "Assets/ResourcesData";

	public static string URL_RESOURCES_LIB = "Assets/ResourcesLib";

	public static string PC_URL_RESOURCES = "Assets/ResourcesData";

	public static string EDITOR_URL_RESROUCES = "Assets/ResourcesData";

	public static string CUSTOM_ASSET_PATH = "Assets/CustomDatas";

	public static string RELEASE_CUSTOM_ASSET_PATH = Application.streamingAssetsPath + "/CustomDatas";

	public static string AUDIO_SRC_PATH = Application.dataPath + "/Audio";

	/// <summary>
	/// Replace removes every "/Assets" from Application.dataPath, so in the editor these package
	/// paths sit beside the Assets folder rather than inside it.
	/// </summary>
	public static string PACKAGE_PATH_PC = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/PC";

	public static string PACKAGE_PATH_ANDROID = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/Android";

	public static string PACKAGE_PATH_IOS = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/IOS";

	public static string RELEASE_PACKAGE_PATH_PC = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/PC/Release";

	public static string RELEASE_PACKAGE_PATH_ANDROID = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/Android/Release";

	public static string RELEASE_PACKAGE_PATH_IOS = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/IOS/Release";

	public static string RESOURCE_UISOURCE_PATH = Application.dataPath + "/ResourcesLib/UI/UISource";

	public static string RESOURCE_INFO_PATH = Application.dataPath + "/ResourcesLib/Resources";

	public static string SHADER_LIST_PATH = "Assets/ResourcesLib/Shader";

	public static string NGUI_SHADER_LIST_PATH = "Assets/ResourcesLib/Resources/NguiShader";

	public static string SHADER_GO_PATH = "Assets/ResourcesData/Shader";

	public static string RESOURCES_DEV_PATH = Application.dataPath + "/ResourcesData";

	public static string DEV_LUA_PATH = Application.dataPath + "/Script/LuaScript";

	public static string RELEASE_LUA_PATH = Application.dataPath + "/ResourcesData/LuaScript";

	public static string WIN_RELEASE_PACKAGE_LUA_PATH = Application.streamingAssetsPath + "/LuaScript";

	public static string WIN_GAME_DATA_PATH_WIN = Application.dataPath + "/Resources/GameData";

	public static string WIN_RELEASE_LUA_PATH = Application.dataPath + "/Resources/LuaScript";

	public static string WIN_RELEASE_PACKAGE_GAMEDATA_PATH = Application.streamingAssetsPath + "/GameData";

	public static string WIN_RELEASE_PACKAGE_AUDIO_PATH = Application.streamingAssetsPath + "/Audio";

	public static string CHOSE_EXPORT_PATH = Application.temporaryCachePath;

	public static string STREAMING_BACKUP_PATH_PC = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/PC/Streaming";

	public static string STREAMING_BACKUP_PATH_ANDROID = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/Android/Streaming";

	public static string STREAMING_BACKUP_PATH_IOS = Application.dataPath.Replace("/Assets", string.Empty) + "/Packages/IOS/Streaming";

	public static string AB_A_FLODER_LUA_PATH = "ResourcesData/LuaScript";

	public static string AB_A_FLODER_LUA_PATH_32 = "ResourcesData/LuaScript32";

	public static string AB_F_FLODER_GAME_DATA_PATH = "ResourcesData/GameData";

	public static string AB_O_FLODER_GAME_BASE_DATA = "ResourcesData/GameData/basedb_F/basedata/";

	public static string SHADER_FILE_PATH = "ResourcesLib/Shader";

	public static void Init()
	{

	}

	/// <summary>
	/// Keeps only the text before the first underscore: ui_main.assetbundles becomes
	/// ui.assetbundles, ui_main becomes ui, and a name with no underscore is returned unchanged.
	/// </summary>
	public static string GetBundleName(string mainfestPath)
	{
		string bundleName = mainfestPath;
		string[] parts = mainfestPath.Split(new char[]
		{
			'_'
		});
		if (parts.Length > 1)
		{
			if (bundleName.Contains(".assetbundles"))
			{
				bundleName = parts[0] + ".assetbundles";
			}
			else
			{
				bundleName = parts[0];
			}
		}
		return bundleName;
	}
}
