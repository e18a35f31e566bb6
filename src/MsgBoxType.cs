using UnityEngine;

/// <summary>
/// Only Ok is numbered; the rest count up from 0, so inserting a member shifts later values.
/// </summary>
public enum MsgBoxType
{
    MsgBoxType_Ok = 0,      // 確認 (OK)
    MsgBoxType_OkCancel,    // 確認 & 取消 (OK & Cancel)
    MsgBoxType_Guest,       // 我是新手 (I'm new comer)
    MsgBoxType_Duration,
    MsgBoxType_DurationOkCancel,
    MsgBoxType_Input,
    MsgBoxType_WebLink,         // 跳page
    MsgBoxType_Custom,          // 自訂事件
    MsgBoxType_Update,          // Update
}
