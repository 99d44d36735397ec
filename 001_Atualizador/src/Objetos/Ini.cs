using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Atualizador.Objetos
{
    public class Ini
    {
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

            Dictionary<string, string> sessao = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            ini[""] = sessao;
            
            foreach(var linha in texto.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Select((t, i) => new { idx = i, text = t.Trim() })){

                var txt = linha.text;

                if (txt.StartsWith(";") ||  string.IsNullOrWhiteSpace(txt)){
                    sessao.Add(";" + linha.idx.ToString(), txt);
                }

                else if (txt.StartsWith("[") && txt.EndsWith("]"))
                {
                    sessao = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    ini[txt.Substring(1, txt.Length - 2)] = sessao;
                }
                else
                {
                    int pos = txt.IndexOf("=");

                    if (pos == -1 ){
                        sessao[txt] = "";
                    }
                    else
                    {
                        sessao[txt.Substring(0, pos).Trim()] = txt.Substring(pos + 1).Trim();
                    }
                    
                }
            }
        }

        public string GetValor(string chave, string secao = "", string valorDefault = "")
        {
            if (!ini.ContainsKey(chave))
                return valorDefault;

            if (!ini[chave].ContainsKey(secao))
                return valorDefault;

            return ini[chave][secao];
        }

        public void Salvar()
        {
            StringBuilder texto = new StringBuilder();

            foreach (var chave in ini)
            {
                if (string.IsNullOrWhiteSpace(chave.Key) && chave.Value.Count == 0)
                    continue;

                if (!string.IsNullOrWhiteSpace(chave.Key))
                {
                    texto.Append(string.Format("[{0}]", chave.Key));
                    texto.AppendLine();
                }

                foreach (var secao in chave.Value)
                {
                    if (secao.Key.StartsWith(";"))
                    {
                        texto.Append(secao.Value);
                    }
                    else
                    {
                        texto.Append(string.Format("{0}={1}", secao.Key, secao.Value));
                    }
                    
                    texto.AppendLine();                    
                }

                if (!ValidarFimLinha(texto))
                {
                    texto.AppendLine();
                }
            }

            File.WriteAllText(arquivo, texto.ToString());
        }

        private bool ValidarFimLinha(StringBuilder sb)
        {
            return sb.Length < 4 
                 ? sb[sb.Length - 2] == '\r' && sb[sb.Length - 1] == '\n'
                 : sb[sb.Length - 4] == '\r' && sb[sb.Length - 3] == '\n' && sb[sb.Length - 2] == '\r' && sb[sb.Length - 1] == '\n'; 
        }

        public void WriteString(string chave, string secao, string valor)
        {
            Dictionary<string, string> d;
            if (!ini.TryGetValue(chave, out d))
            {
                d = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                ini[chave] = d;
            }

            d[secao] = valor;
        }

    }
}
