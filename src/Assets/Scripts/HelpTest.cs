/*
 * Static debug helpers that rewrite PlayerPrefs. One deletes every key. Two replace the encrypted
 * "data" string, one with an unlock-all marker and the other with a daily-rewards record. The last
 * saves a timestamped screenshot under the project's data folder.
 */
using UnityEngine;

public class HelpTest : MonoBehaviour {

	public int experience;

	public static void ResetPlayerPrefs()
	{
		Debug.Log ("ResetPlayerPrefs");
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	public static void UnlockAll()
	{
		Debug.Log ("!!!Unlock All!!!");
		string unlock_all = "AllItems";
		// Overwrites the whole "data" value, so anything else stored in it is replaced.
		string enc_text = Crypto.EncryptStringAES(unlock_all, "YOUR_ENCRYPTION_PASSWORD");
		PlayerPrefs.SetString("data",enc_text);
		PlayerPrefs.Save ();
	}

    public static void DailyRewardAllFinished()
    {
        Debug.Log("!!! DailyRewardsAll !!!");
        // Builds "DailyRewards:year_month_day_7@" from today's date and stores that record twice
        // in a row. Months and days are not zero-padded.
        string dailyRewardsData = "DailyRewards:" + System.DateTime.Today.Year.ToString() + "_" + System.DateTime.Today.Month.ToString() + "_" + System.DateTime.Today.Day.ToString() + "_" + 7 + "@";
        string _data = dailyRewardsData + "DailyRewards:" + System.DateTime.Today.Year.ToString() + "_" + System.DateTime.Today.Month.ToString() + "_" + System.DateTime.Today.Day.ToString() + "_" + 7 + "@";
        string enc_text = Crypto.EncryptStringAES(_data, "YOUR_ENCRYPTION_PASSWORD");
        PlayerPrefs.SetString("data", enc_text);
        PlayerPrefs.Save();
    }

	public static void SaveScreenShoot()
	{
		string m_sSubFolderPath = Application.dataPath + "/DataSave";
		if (!System.IO.Directory.Exists(m_sSubFolderPath))
		{
			System.IO.Directory.CreateDirectory(m_sSubFolderPath);
		}

		// Built from local time to the second, so two captures within the same second get the same
		// name.
		string path = 
			Application.dataPath + 
				"/DataSave/scr_" + 
				System.DateTime.Now.Year + 
				"_" + 
				System.DateTime.Now.Month + 
				"_" + 
				System.DateTime.Now.Day + 
				"_" + 
				System.DateTime.Now.Hour + 
				"_" + 
				System.DateTime.Now.Minute + 
				"_" + 
				System.DateTime.Now.Second + 
				".png";

		Application.CaptureScreenshot(path);

		Debug.Log ("--- TakeScreenShot : " + path);
	}
}
