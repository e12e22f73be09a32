/*
 * Logs the game title with the assembly's version number when Init runs.
 */
using UnityEngine;

public class Version
{
    public void Init()
    {
        Debug.Log("The Mystery of Neuschwanstein, version " + typeof(Version).Assembly.GetName().Version);
    }
}
