/*
 * Holds the one LevelEditor for global access. The first setLevelEditor call stores it and returns
 * true, later calls return false, and getInstance returns null until then.
 */
using UnityEngine;

public static class LevelEditorStatic {

    private static LevelEditor _levelEditor;
    private static bool isSet = false;

    public static bool setLevelEditor(LevelEditor levelEditor)
    {
        if(isSet)
        {
            return false;
        }

        isSet = true;
        _levelEditor = levelEditor;
        return true;
    }

    public static LevelEditor getInstance()
    {
        if(!isSet)
        {
            return null;
        }

        return _levelEditor;
    }
}
