/*
 * Lazily created singleton over GuideSystemBase. The first read of Instance constructs it and
 * calls Init; assigning null makes the next read build a fresh one.
 */
using FrameWork.GuideSystem;
using UnityEngine;

public class GuideSyetem : GuideSystemBase
{
    private static GuideSyetem s_instance;

    public static GuideSyetem Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GuideSyetem();
                s_instance.Init();
            }
            return s_instance;
        }

        set
        {
            s_instance = value;
        }
    }
}
