/*
 * Loads world map tile configuration: a compressed tile file is read and decompressed to bytes,
 * and a texture description text is parsed into a JSON object through LuaManager. Also provides
 * zlib stream helpers for decompressing a stream into memory.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using GameFrameWork;
using zlib;

public class WorldMapData
{
    /// <summary>
    /// Single shared instance, created when the class is first used.
    /// </summary>
    public static readonly WorldMapData instance = new WorldMapData();
    private ArrayList tileDataList = new ArrayList();

    public void InitData()
    {

    }

    public ArrayList LoadTileConfigData(string tileFileUrl, string tileTexFileUrl)
    {
        // The result has a fixed order: index 0 is the decompressed tile bytes, index 1 is the
        // parsed texture JSON.
        ArrayList arg = new ArrayList();
        byte[] tileFileByte = AssetManager.LoadTextFileByteSync("Scenes/WorldMap/config/client_slg1.txt");
        byte[] byteTileFile = LZCompresser.DecompressForByte(tileFileByte);

        arg.Add(byteTileFile);

        string tileTexDataStr = AssetManager.LoadTextFileStringSync(tileTexFileUrl);
        object tileTexDataJson = LuaManager.GetJsonData(tileTexDataStr);
        arg.Add(tileTexDataJson);

        return arg;
    }


    private static Stream deCompressStream(Stream sourceStream)
    {
        MemoryStream decopmressedStream = new MemoryStream();
        ZOutputStream stream3 = new ZOutputStream(decopmressedStream);
        CopyStream(sourceStream, stream3);
        // finish writes out the remaining data; the returned MemoryStream is positioned at its
        // end, so it must be rewound before reading.
        stream3.finish();
        return decopmressedStream;
    }

    public static void CopyStream(System.IO.Stream input, System.IO.Stream output)
    {
        byte[] buffer = new byte[2000];
        int len;
        // Copies in 2000-byte chunks until Read returns 0, meaning the input is exhausted.
        while ((len = input.Read(buffer, 0, 2000)) > 0){
            output.Write(buffer, 0, len);
        }
        output.Flush();
    }
}
