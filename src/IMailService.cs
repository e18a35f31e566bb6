/*
 * Mail sender types and read status enums, plus an official sender struct made of a name and a
 * type.
 */
using System;
using UnityEngine;

public enum MailSenderType
{
    None,
    ZalvaVio,    // 小幫手
    EVRELIX,        // 客服
}

public struct OfficialSender
{
    public string Name;
    public MailSenderType Type;
}

public enum MailStatus
{
    UnRead,     // 未讀
    Read,       // 已讀
}
