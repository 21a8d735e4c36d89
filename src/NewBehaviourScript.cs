/*
 * On start, opens a blocking TCP connection to a local server on port 6000 and reads up to 1024
 * bytes once. It logs those bytes as UTF-8, sends back a short fixed UTF-8 message, then closes
 * the socket.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourScript : MonoBehaviour
{
    Socket tcpSocket;
    // Use this for initialization
    void Start()
    {
        //实例化套接字（IP4寻找协议，流式协议，TCP协议）
        tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        //创建IP对象
        IPAddress address = IPAddress.Parse("127.0.0.1");
        //创建网络端口包括ip和端口
        IPEndPoint endPoint = new IPEndPoint(address, 6000);
        //连接服务器
        tcpSocket.Connect(endPoint);
        Debug.Log("连接服务器");
        //receive服务器传回的数据

        byte[] buffer = new byte[1024];
        // Receive blocks the calling frame until the server sends data, and the whole buffer is
        // decoded afterwards.
        tcpSocket.Receive(buffer);

        Debug.Log(System.Text.Encoding.UTF8.GetString(buffer));
        tcpSocket.Send(System.Text.Encoding.UTF8.GetBytes("你好"));
        tcpSocket.Close();
    }
    // Update is called once per frame
    void Update()
    {

    }

}
