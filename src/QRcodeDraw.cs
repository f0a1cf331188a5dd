using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

/// <summary>
/// 二维码: draws a QR code with ZXing, with a picture at its centre, and lays it over a poster.
/// </summary>
public static class QRcodeDraw
{
    /// <summary>
    /// The QR code of the text, black on white, width x height; the logo (when given) is drawn over
    /// its middle fifth. Error correction H keeps the code readable under the logo.
    /// </summary>
    public static Texture2D CreateQRImage(string content, int width, int height, Texture2D logo)
    {
        var hints = new Dictionary<EncodeHintType, object>
        {
            { EncodeHintType.CHARACTER_SET, "UTF-8" },
            { EncodeHintType.ERROR_CORRECTION, ErrorCorrectionLevel.H },
            { EncodeHintType.MARGIN, 1 },
        };
        BitMatrix matrix = new QRCodeWriter().encode(content, BarcodeFormat.QR_CODE, width, height, hints);
        Texture2D texture = new Texture2D(width, height);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // The matrix counts rows from the top, a texture from the bottom.
                texture.SetPixel(x, y, matrix[x, height - 1 - y] ? Color.black : Color.white);
            }
        }
        if (logo != null)
        {
            int size = width / 5;
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y < size; y++)
                {
                    Color over = logo.GetPixel(x * logo.width / size, y * logo.height / size);
                    int px = (width - size) / 2 + x, py = (height - size) / 2 + y;
                    texture.SetPixel(px, py, Blend(texture.GetPixel(px, py), over));
                }
            }
        }
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// The poster with the QR code laid on it, its lower left corner at (x, y); the poster grows to
    /// hold the code when it is smaller.
    /// </summary>
    public static Texture2D MixImagAndQRCode(Texture2D background, Texture2D qrCode, int x, int y)
    {
        Texture2D texture = new Texture2D(Mathf.Max(background.width, x + qrCode.width), Mathf.Max(background.height, y + qrCode.height));
        for (int i = 0; i < background.width; i++)
        {
            for (int j = 0; j < background.height; j++)
            {
                texture.SetPixel(i, j, background.GetPixel(i, j));
            }
        }
        for (int i = 0; i < qrCode.width; i++)
        {
            for (int j = 0; j < qrCode.height; j++)
            {
                texture.SetPixel(x + i, y + j, Blend(texture.GetPixel(x + i, y + j), qrCode.GetPixel(i, j)));
            }
        }
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// A readable copy of a texture, of its size.
    /// </summary>
    public static Texture2D TextureToTexture2D(Texture texture)
    {
        Texture2D result = new Texture2D(texture.width, texture.height);
        Texture2D source = texture as Texture2D;
        for (int x = 0; x < texture.width; x++)
        {
            for (int y = 0; y < texture.height; y++)
            {
                result.SetPixel(x, y, source == null ? Color.clear : source.GetPixel(x, y));
            }
        }
        result.Apply();
        return result;
    }

    /// <summary>The colour over another, by its alpha.</summary>
    static Color Blend(Color under, Color over)
    {
        float a = over.a;
        return new Color(under.r * (1 - a) + over.r * a, under.g * (1 - a) + over.g * a, under.b * (1 - a) + over.b * a, a + under.a * (1 - a));
    }
}
