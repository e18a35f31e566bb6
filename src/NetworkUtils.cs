/*
 * Lazily finds and caches the first IPv4 address of this machine's host name for the ClinetIP
 * fields of requests. It falls back to loopback when the lookup fails or finds no IPv4 address,
 * and that fallback is cached too, so a failure is not retried.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;

public class NetworkUtils
{
    private static IPAddress mLocalAddress;
    public static IPAddress localAddress
    {
        get
        {
            if(mLocalAddress == null)
            {
                mLocalAddress = IPAddress.Loopback;
                try
                {
                    IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                    foreach (IPAddress ip in host.AddressList)
                    {
                        if (ip.AddressFamily == AddressFamily.InterNetwork)
                        {
                            mLocalAddress = ip;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return mLocalAddress;
        }
    }
}
