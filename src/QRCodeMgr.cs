/*
 * Encodes text as a QR code with ZXing's BarcodeWriter and returns its pixels as Color32 values at
 * the requested width and height.
 */
using ZXing;
using ZXing.QrCode;
using UnityEngine;

public static class QRCodeMgr
{
    private static Texture2D m_Tex2D;
    
    public static Color32[] MakeQRCode( string Text, int Width, int Height)
    {
        var barcodeWriter = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Width = Width,
                Height = Height
            }
        };
        
        return barcodeWriter.Write(Text);
    }
}
