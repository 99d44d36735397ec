/*
 * Turns text into an uppercase hex string and back, using a rolling sum over a repeating key.
 * Criptografar writes a "01" prefix and then two hex digits per character. Descriptografar reads
 * that prefix as the starting carry value and undoes each step. Both methods return an empty
 * string on blank input or on any exception.
 */
namespace Atualizador.Utils
{
    using System;

    public class Criptografia
    {
        /// <summary>
        /// Cycled one character per input character; both methods must use the same key for a round
        /// trip to work.
        /// </summary>
        private const string CHAVE = "CHAVE_CRIPTOGRAFIA_PLACEHOLDER";

        public static string Criptografar(string valor)
        {
            int posicao;
            string retorno;
            string resultado = string.Empty;
            try
            {
                if (string.IsNullOrWhiteSpace(valor))
                {
                    return string.Empty;
                }

                // The carry starts at 1, matching the "01" prefix that Descriptografar parses back
                // as its first carry.
                int anterior = 1;
                int posicaoChave = 0;
                resultado = "01";
                string texto = valor;
                for (posicao = 0; posicao < texto.Length; posicao++)
                {
                    // Each character is shifted by the previous output byte and wrapped modulo
                    // 255. For 'A' (65) after the first carry of 1, 65 + 1 = 66 and 66 % 255 = 66;
                    // 66 is then XORed with the key character.
                    int codigo = texto[posicao] + anterior;
                    codigo %= 0xff;
                    if (posicaoChave >= CHAVE.Length)
                    {
                        posicaoChave = 0;
                    }

                    codigo ^= CHAVE[posicaoChave];
                    resultado = resultado + codigo.ToString("x2");
                    resultado = resultado.Replace(" ", "0");
                    anterior = codigo;
                    posicaoChave++;
                }

                retorno = resultado.ToUpper();
                return retorno;
            }
            catch (Exception)
            {
                retorno = string.Empty;
            }

            return retorno;
        }

        public static string Descriptografar(string valor)
        {
            string retorno;
            try
            {
                if (string.IsNullOrWhiteSpace(valor))
                {
                    return string.Empty;
                }

                valor = valor.Trim();
                string texto = string.Empty;
                int posicao = 2;
                int posicaoChave = 0;
                // The two-character prefix seeds the carry. An input of only "01" fails at the
                // first Substring inside the loop, and so does any odd-length input, so both
                // return an empty string.
                int anterior = int.Parse(valor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                do
                {
                    int codigo = int.Parse(valor.Substring(posicao, 2), System.Globalization.NumberStyles.HexNumber);
                    if (posicaoChave >= CHAVE.Length)
                    {
                        posicaoChave = 0;
                    }

                    int caractere = codigo ^ CHAVE[posicaoChave];
                    // Undoes the modulo 255 wrap. With a carry of 200 and 'A', encryption gave (65
                    // + 200) % 255 = 10; here 10 <= 200, so 255 + 10 - 200 = 65.
                    if (caractere <= anterior)
                    {
                        caractere = (0xff + caractere) - anterior;
                    }
                    else
                    {
                        caractere -= anterior;
                    }

                    texto = texto + ((char)caractere);
                    // The carry is the encrypted byte, not the decoded one, because Criptografar
                    // also carries its encrypted output.
                    anterior = codigo;
                    posicao += 2;
                    posicaoChave++;
                    if (posicao > 0x28f)
                    {
                        Console.WriteLine("pos: " + posicao);
                    }
                }
                while (posicao < valor.Length);
                retorno = texto;
            }
            catch (Exception)
            {
                retorno = string.Empty;
            }
            return retorno;
        }
    }
}
