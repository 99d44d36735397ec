// Stand-in for MessagingToolkit.QRCode: QRCodeEncoder draws a real QR code through ZXing.Net.
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { ALPHA_NUMERIC, NUMERIC, BYTE }

        public enum ERROR_CORRECTION { L, M, Q, H }

        public Color QRCodeBackgroundColor { get; set; } = Color.White;
        public Color QRCodeForegroundColor { get; set; } = Color.Black;
        public string CharacterSet { get; set; } = "UTF-8";
        /// <summary>
        /// Encode never reads QRCodeEncodeMode here, so ZXing picks the mode, unlike the
        /// MessagingToolkit encoder, which encodes in the mode set.
        /// </summary>
        public ENCODE_MODE QRCodeEncodeMode { get; set; } = ENCODE_MODE.BYTE;
        public int QRCodeScale { get; set; } = 4;
        public int QRCodeVersion { get; set; } = 7;
        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;

        public Bitmap Encode(string conteudo)
        {
            var dicas = new Dictionary<EncodeHintType, object>
            {
                { EncodeHintType.CHARACTER_SET, CharacterSet },
                { EncodeHintType.ERROR_CORRECTION, ErrorCorrectionLevel.forBits(new[] { 1, 0, 3, 2 }[(int)QRCodeErrorCorrect]) },
                { EncodeHintType.MARGIN, 0 }
            };

            if (QRCodeVersion > 0)
            {
                dicas[EncodeHintType.QR_VERSION] = QRCodeVersion;
            }

            var matriz = new QRCodeWriter().encode(conteudo, BarcodeFormat.QR_CODE, 0, 0, dicas);
            var imagem = new Bitmap(matriz.Width * QRCodeScale, matriz.Height * QRCodeScale);

            using (Graphics g = Graphics.FromImage(imagem))
            using (Brush frente = new SolidBrush(QRCodeForegroundColor))
            {
                g.Clear(QRCodeBackgroundColor);
                for (int y = 0; y < matriz.Height; y++)
                    for (int x = 0; x < matriz.Width; x++)
                        if (matriz[x, y])
                            g.FillRectangle(frente, x * QRCodeScale, y * QRCodeScale, QRCodeScale, QRCodeScale);
            }

            return imagem;
        }
    }
}
