// Stands in for PlayerPrefsX, a helper that Unity projects copy in and that can't be had here.
// Written from SaveManager's calls: it keeps arrays, vectors and rotations as PlayerPrefs strings.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBoolArray(string key, bool[] boolArray) => PlayerPrefs.SetString(key, string.Concat(boolArray.Select(b => b ? '1' : '0')));
    public static bool[] GetBoolArray(string key) => PlayerPrefs.GetString(key).Select(c => c == '1').ToArray();
    public static void SetVector3(string key, Vector3 vector) => SetFloats(key, vector.x, vector.y, vector.z);
    public static void SetQuaternion(string key, Quaternion quaternion) => SetFloats(key, quaternion.x, quaternion.y, quaternion.z, quaternion.w);

    public static Vector3 GetVector3(string key)
    {
        float[] f = GetFloats(key, 3);
        return new Vector3(f[0], f[1], f[2]);
    }

    public static Quaternion GetQuaternion(string key)
    {
        float[] f = GetFloats(key, 4);
        return new Quaternion(f[0], f[1], f[2], f[3]);
    }

    // "R" reads back the very same float.
    private static void SetFloats(string key, params float[] values) =>
        PlayerPrefs.SetString(key, string.Join(" ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));

    private static float[] GetFloats(string key, int count)
    {
        string value = PlayerPrefs.GetString(key);
        return value == "" ? new float[count] : value.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    }
}
