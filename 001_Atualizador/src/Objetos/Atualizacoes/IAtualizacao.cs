/*
 * Contract for an update: replace the files for the current version, with optional logging, and
 * make a backup.
 */
namespace Atualizador.Objetos.Atualizacoes
{
    public interface IAtualizacao
    {
        void AtualizarArquivos(string versaoAtual, bool habilitarLog);
        void RealizarBackup(string versaoAtual);
    }
}
