/*
 * Keeps an INI-style file in memory as sections of keys, both matched ignoring case. The
 * constructor loads it when the file exists, and Salvar writes the whole file back. Comment and
 * blank lines are stored as entries keyed by ';' plus a line index, so they survive a load and
 * save. GetValor and WriteString act only on memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Atualizador.Objetos
{
    public class Ini
    {
        /// <summary>
        /// Key "" holds any lines that come before the first section header.
        /// </summary>
        private Dictionary<string,Dictionary<string,string>> ini = new Dictionary<string, Dictionary<string, string>>(StringComparer.InvariantCultureIgnoreCase);

        private string arquivo;

        public Ini(string arquivo)
        {
            this.arquivo = arquivo;

            if (File.Exists(arquivo)){
                Carregar();
            }
        }

        private void Carregar()
        {
            var texto = File.ReadAllText(arquivo);

            Dictionary<string, string> secao = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            ini[""] = secao;
            
            // Trimming also strips the "\r" left by splitting on "\n". The index counts only
            // non-empty pieces, which keeps the ';' keys unique within one load.
            foreach(var linha in texto.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Select((t, i) => new { idx = i, text = t.Trim() })){

                var txt = linha.text;

                if (txt.StartsWith(";") ||  string.IsNullOrWhiteSpace(txt)){
                    secao.Add(";" + linha.idx.ToString(), txt);
                }

                else if (txt.StartsWith("[") && txt.EndsWith("]"))
                {
                    secao = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    // A repeated header, in any letter case, replaces the earlier section's
                    // dictionary, so only the last occurrence's keys remain.
                    ini[txt.Substring(1, txt.Length - 2)] = secao;
                }
                else
                {
                    int pos = txt.IndexOf("=");

                    if (pos == -1 ){
                        // A line without '=' becomes a key with an empty value. When a key
                        // repeats, the last value wins.
                        secao[txt] = "";
                    }
                    else
                    {
                        secao[txt.Substring(0, pos).Trim()] = txt.Substring(pos + 1).Trim();
                    }
                    
                }
            }
        }

        /// <summary>
        /// Returns valorDefault when either the section or the key is absent.
        /// </summary>
        public string GetValor(string secao, string chave = "", string valorDefault = "")
        {
            if (!ini.ContainsKey(secao))
                return valorDefault;

            if (!ini[secao].ContainsKey(chave))
                return valorDefault;

            return ini[secao][chave];
        }

        public void Salvar()
        {
            StringBuilder texto = new StringBuilder();

            foreach (var secao in ini)
            {
                if (string.IsNullOrWhiteSpace(secao.Key) && secao.Value.Count == 0)
                    continue;

                if (!string.IsNullOrWhiteSpace(secao.Key))
                {
                    texto.Append(string.Format("[{0}]", secao.Key));
                    texto.AppendLine();
                }

                foreach (var chave in secao.Value)
                {
                    if (chave.Key.StartsWith(";"))
                    {
                        texto.Append(chave.Value);
                    }
                    else
                    {
                        texto.Append(string.Format("{0}={1}", chave.Key, chave.Value));
                    }
                    
                    texto.AppendLine();                    
                }

                // Blank lines from the file are kept as entries, so this avoids adding a second
                // one. Example: "[a]\r\nx=1\r\n\r\n[b]" stores the blank line as ';2' in [a].
                // Saving then ends [a] with "\r\n\r\n", and nothing more is appended.
                if (!ValidarFimLinha(texto))
                {
                    texto.AppendLine();
                }
            }

            File.WriteAllText(arquivo, texto.ToString());
        }

        /// <summary>
        /// True when the buffer ends with "\r\n\r\n", or with a single "\r\n" when it has fewer
        /// than four characters.
        /// </summary>
        private bool ValidarFimLinha(StringBuilder sb)
        {
            return sb.Length < 4 
                 ? sb[sb.Length - 2] == '\r' && sb[sb.Length - 1] == '\n'
                 : sb[sb.Length - 4] == '\r' && sb[sb.Length - 3] == '\n' && sb[sb.Length - 2] == '\r' && sb[sb.Length - 1] == '\n'; 
        }

        public void WriteString(string secao, string chave, string valor)
        {
            Dictionary<string, string> d;
            if (!ini.TryGetValue(secao, out d))
            {
                d = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                ini[secao] = d;
            }

            // Overwriting an existing key keeps its original spelling and only replaces the value.
            d[chave] = valor;
        }

    }
}
