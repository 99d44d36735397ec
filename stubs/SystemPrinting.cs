// Stand-in for System.Printing (absent from Mono): the print queues and active jobs of the
// machine's print system, read from CUPS with lpstat.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace System.Printing
{
    public class PrintServer
    {
        public List<PrintQueue> GetPrintQueues()
        {
            return Lpstat("-e").Select(linha => new PrintQueue(linha.Trim())).Where(q => q.FullName.Length > 0).ToList();
        }

        internal static List<string> Lpstat(params string[] argumentos)
        {
            var info = new ProcessStartInfo("lpstat", string.Join(" ", argumentos)) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            try
            {
                using (Process processo = Process.Start(info))
                {
                    string saida = processo.StandardOutput.ReadToEnd();
                    processo.WaitForExit();
                    return saida.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }
            catch (ComponentModel.Win32Exception)
            {
                return new List<string>();
            }
        }
    }

    public class PrintQueue
    {
        private List<PrintSystemJobInfo> jobs = new List<PrintSystemJobInfo>();

        public PrintQueue(string nome)
        {
            FullName = nome;
        }

        public string FullName { get; }

        public void Refresh()
        {
            jobs = PrintSystemJobInfo.Ativos(FullName).Select(id => new PrintSystemJobInfo(FullName, id)).ToList();
        }

        public List<PrintSystemJobInfo> GetPrintJobInfoCollection()
        {
            return jobs;
        }
    }

    public class PrintSystemJobInfo
    {
        private readonly string fila;

        public PrintSystemJobInfo(string fila, string id)
        {
            this.fila = fila;
            // Name holds the lpstat job id, where System.Printing gives the job's name.
            Name = id;
            IsPrinting = true;
        }

        public string Name { get; }
        public bool IsPrinting { get; private set; }

        public void Refresh()
        {
            // A job counts as printing while lpstat -o still lists it, even if only queued, unlike
            // System.Printing, which reports its Printing status.
            IsPrinting = Ativos(fila).Contains(Name);
        }

        internal static IEnumerable<string> Ativos(string fila)
        {
            return PrintServer.Lpstat("-o", fila).Select(linha => linha.Split(' ')[0]);
        }
    }
}
