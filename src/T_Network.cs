/*
 * Holds editable network settings in public fields; its Main method is empty, so the component
 * itself opens no connection.
 */
using UnityEngine;

[System.Serializable]
public class T_Network : MonoBehaviour
{
    public string remoteIP = "127.0.0.1";
    public int remotePort = 25000;
    public int listenPort = 25000;
    public bool useNAT = false;
    public string youIP = string.Empty;
    public string yourPort = string.Empty;

    public virtual void Main()
    {
    }
}
