/*
 * Runs an action while a 50 ms Windows Forms timer sweeps the open forms, so each message box the
 * action shows is read and closed instead of blocking it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Testes
{
    /// <summary>
    /// Runs code that shows message boxes, closing each box as it opens and keeping its text.
    /// </summary>
    public static class Dialogos
    {
        public static List<string> Capturar(Action acao)
        {
            var mensagens = new List<string>();
            // The timer ticks through the message loop that a modal box keeps running, and it is
            // disposed as soon as the action returns, so boxes shown after that are not captured.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form caixa in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        mensagens.Add((string)caixa.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(caixa));
                        caixa.Close();
                    }
                };
                timer.Start();
                acao();
            }
            return mensagens;
        }
    }
}
