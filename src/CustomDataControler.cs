/*
 * Finds the resources in GameVersion's GetResNotABVOList that have no persistent file yet and
 * extracts them one at a time through DecompressionAndWriteFileUtil. After each file it reports
 * progress, and when the queue is empty it calls the completion callback. StartCustomDataCheck
 * fills the queue and records its size. StartInit and FileEnd then alternate, so each finished
 * file starts the next one.
 */
using System;
using System.Collections.Generic;
using GameFrameWork;

public class CustomDataControler
{
    public static readonly CustomDataControler instance = new CustomDataControler();

    private List<ResVO> _initList = new List<ResVO>();
    private int _initNum;
    private Action _completeBack;
    private Action<AsynProgressVO> _processBack;


    public CustomDataControler()
    {

    }


    public void StartCustomDataCheck(Action completeBack, Action<AsynProgressVO> processBack)
    {
        _completeBack = completeBack;
        _processBack = processBack;

        _initList.Clear();
        ResVO[] initResList = GameVersion.instance.GetResNotABVOList();
        foreach (ResVO vo in initResList)
        { 
            if(!PersistentFileUtil.IsExistFile(vo.name))
            {
                _initList.Add(vo);
            }
        }

        // Total kept fixed for progress: with 3 queued files, FileEnd reports 1/3, 2/3 and then
        // 3/3.
        _initNum = _initList.Count;

        StartInit();
    }

    private void StartInit()
    { 
        if(_initList.Count<=0)
        {
            // Also reached at once when every file already exists, so completeBack runs inside
            // StartCustomDataCheck with no progress callback.
            _completeBack();

            return;
        }
        
        ResVO vo = _initList[0];
        _initList.RemoveAt(0);
        DecompressionAndWriteFileUtil.instance.AddDecompressFile(vo, false, FileEnd);
    }

    private void FileEnd(string name,ResVO vo)
    {
        AsynProgressVO pvo = new AsynProgressVO();
        pvo.allAsynNum = _initNum;
        // The file was removed from the queue before extraction started, so the remaining count
        // already excludes it.
        pvo.curCompleteAsynNum = _initNum - _initList.Count;

        _processBack(pvo);

        StartInit();
    }
}
