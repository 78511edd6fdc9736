/*
 * Counts the days the game was started, up to 7, in one record inside the encrypted "data" string,
 * and sets the shared nagrada to that count. A new day raises the count, saves the record and
 * opens the daily rewards panel through the GlavniMeni on the same object when ReturnDollImage
 * gives text.
 */
using UnityEngine;

public class DailyRewards : MonoBehaviour
{
    public static int nagrada = 0;

    // After GlavniMeni's Start: the record "DailyRewards:Y_M_D_N@" in "data" says how many rewards were given, and on which day.
    private void Start()
    {
        string today = "DailyRewards:" + System.DateTime.Today.Year.ToString() + "_" + System.DateTime.Today.Month.ToString() + "_" + System.DateTime.Today.Day.ToString() + "_";
        string data = PlayerPrefs.HasKey("data") ? Crypto.DecryptStringAES(PlayerPrefs.GetString("data"), "YOUR_ENCRYPTION_PASSWORD") : string.Empty;
        int start = data.IndexOf("DailyRewards:");
        string record = start < 0 ? string.Empty : data.Substring(start, data.IndexOf('@', start) + 1 - start);
        // The count is what follows the last underscore, so "..._3@" gives 3.
        int given = start < 0 ? 0 : int.Parse(record.Substring(record.LastIndexOf('_') + 1).TrimEnd('@'));

        if (record.StartsWith(today))
        {
            nagrada = given;
            MenuItems.ReturnDollImage();
            return;
        }

        // Days need not be consecutive: 3 becomes 4, and 7 stays 7.
        nagrada = given < 7 ? given + 1 : 7;
        // The old record is cut out and the new one appended, so other records in data are kept.
        string rest = start < 0 ? data : data.Replace(record, string.Empty);
        PlayerPrefs.SetString("data", Crypto.EncryptStringAES(rest + today + nagrada + "@", "YOUR_ENCRYPTION_PASSWORD"));
        PlayerPrefs.Save();

        if (MenuItems.ReturnDollImage() != string.Empty)
        {
            GetComponent<GlavniMeni>().showDailyRewards();
        }
    }
}
