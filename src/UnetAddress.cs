using UnityEngine;

public class UnetAddress : MonoBehaviour
{
    public string ip = "192.168.0.55";
    public int port = 7777;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Copied every frame, so edits to ip and port reach the manager while running.
        GetComponent<UnetManager>().networkAddress = ip;
        GetComponent<UnetManager>().networkPort = port;
    }
}
