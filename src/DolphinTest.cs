/*
 * Two implementations of DolphinDateInterface hand the GCloud Dolphin updater its paths and
 * version strings, one for app-package updates and one for resource updates. Both point every
 * temp, save and apollo path at Application.persistentDataPath and report
 * GCloudUtils.GCloudStaticAppVer as the program version. They differ only in the user-data tag and
 * the source version: GCloudUtils.CurAppVer for the app case and GCloudUtils.CurResVer for the
 * resource case.
 */
using UnityEngine;

internal class TestUpdateDataAppUpdate : GCloud.Dolphin.DolphinDateInterface
{
    public TestUpdateDataAppUpdate()
    {}
    /**
    * @brief 获得临时文件路径（ 下载资源文件的临时目录 ）
    */
    public string GetUpdateTempPath()
    {
        return Application.persistentDataPath;
    }

    /**
    * @brief 获得资源的储存路径
    */
    public string GetUpdateSourceSavePath()
    {
        return Application.persistentDataPath;
    }

    /**
    * @brief 获得apollo储存路径
    */
    public string GetUpdateApolloPath()
    {
        return Application.persistentDataPath;
    }

    /**
    * @brief 获得用户自定义数据字符串
    */
    public string GetUserDateString()
    {
        // Fixed tag for the app-update setup.
        return "DolphinDemo_ApkUpdate";
    }

    /**
    * @brief 获得业务层本地的源数据的版本
    */
    public string GetCurrentSourceVersion()
    {
        return GCloudUtils.CurAppVer;
    }


    /**
    * @brief 获得业务层本地的程序版本
    */
    public string GetCurrentProgramVersion()
    {
        return GCloudUtils.GCloudStaticAppVer;
    }
}



internal class TestUpdateDataSourceUpdate : GCloud.Dolphin.DolphinDateInterface
{
    public TestUpdateDataSourceUpdate()
    { }
    /**
    * @brief 获得临时文件路径（ 下载资源文件的临时目录 ）
    */
    public string GetUpdateTempPath()
    {
        return Application.persistentDataPath;
    }

    /**
    * @brief 获得资源的储存路径
    */
    public string GetUpdateSourceSavePath()
    {
        return Application.persistentDataPath;
    }


    /**
    * @brief 获得apollo储存路径
    */
    public string GetUpdateApolloPath()
    {
        return Application.persistentDataPath;
    }

    /**
    * @brief 获得用户自定义数据字符串
    */
    public string GetUserDateString()
    {
        return "DolphinDemo_SourceUpdate";
    }

    /**
    * @brief 获得业务层本地的源数据的版本
    */
    public string GetCurrentSourceVersion()
    {
        // Resource version here, where the app variant reports CurAppVer.
        return GCloudUtils.CurResVer;
    }


    /**
    * @brief 获得业务层本地的程序版本
    */
    public string GetCurrentProgramVersion()
    {
        return GCloudUtils.GCloudStaticAppVer;
    }

}
