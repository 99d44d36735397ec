/*
 * Builds fixed catalogs of skin resolutions, colors and image files, each entry an id paired with
 * a name. The bool constructor runs the parameterless one first. It then moves file 30 out of
 * arquivos and into arquivosUniversais, depending on infoAdicional.
 */
using Atualizador.Utils;
using System.Collections.Generic;

namespace Atualizador.Objetos
{
    public class Skin
    {
        public List<ResolucaoSkin> resolucoes;
        public List<CorSkin> cores;
        public List<ArquivoSkin> arquivos;
        /// <summary>
        /// Stays null unless the bool constructor ran; the parameterless constructor leaves file 30
        /// inside arquivos.
        /// </summary>
        public List<ArquivoSkin> arquivosUniversais;

        public Skin()
        {
            AddResolucoes();
            AddCores();
            AddArquivos();
        }

        /// <summary>
        /// Separa o arquivo da resolução UNIVERSAL (30_INFO_ADICIONAL.jpg), usado só com a tela de informações adicionais,
        /// dos arquivos 01 a 11 das demais resoluções
        /// </summary>
        public Skin(bool infoAdicional) : this()
        {
            // When infoAdicional is false, the predicate fails for every item, so the result is an
            // empty list rather than null.
            arquivosUniversais = arquivos.FindAll(arquivo => infoAdicional && arquivo.id == 30);
            // The removal runs either way, so arquivos ends up holding only ids 1 to 11.
            arquivos.RemoveAll(arquivo => arquivo.id == 30);
        }

        /// <summary>
        /// The ids 0, 1, 2 and 9 are not list positions; the universal entry sits at index 3.
        /// </summary>
        public void AddResolucoes()
        {
            resolucoes = new List<ResolucaoSkin>();
            resolucoes.Add(new ResolucaoSkin(0, Constantes.RESOLUCAO_1024_768));
            resolucoes.Add(new ResolucaoSkin(1, Constantes.RESOLUCAO_1360_768));
            resolucoes.Add(new ResolucaoSkin(2, Constantes.RESOLUCAO_1600_900));
            resolucoes.Add(new ResolucaoSkin(9, Constantes.RESOLUCAO_UNIVERSAL));
        }

        public void AddCores()
        {
            cores = new List<CorSkin>();
            cores.Add(new CorSkin(0, "Azul_Claro"));
            cores.Add(new CorSkin(1, "Azul_Escuro"));
            cores.Add(new CorSkin(2, "Roxo"));
            cores.Add(new CorSkin(3, "Verde_Claro"));
            cores.Add(new CorSkin(4, "Verde_Escuro"));
            cores.Add(new CorSkin(5, "Vermelho"));
        }

        /// <summary>
        /// Calling this again after the bool constructor brings file 30 back into arquivos, because
        /// it builds a fresh list.
        /// </summary>
        public void AddArquivos()
        {
            arquivos = new List<ArquivoSkin>();
            arquivos.Add(new ArquivoSkin(1, "01_CAIXA.jpg"));
            arquivos.Add(new ArquivoSkin(2, "02_VENDA_ITEM_CC.jpg"));
            arquivos.Add(new ArquivoSkin(3, "03_VENDA_ITEM_PV.jpg"));
            arquivos.Add(new ArquivoSkin(4, "04_VENDA_FECHAMENTO.jpg"));
            arquivos.Add(new ArquivoSkin(5, "05_CONSULTA.jpg"));
            arquivos.Add(new ArquivoSkin(6, "06_APLICATIVOS_CC.jpg"));
            arquivos.Add(new ArquivoSkin(7, "07_APLICATIVOS_PV.jpg"));
            arquivos.Add(new ArquivoSkin(8, "08_ADM.jpg"));
            arquivos.Add(new ArquivoSkin(9, "09_MENU_FISCAL.jpg"));
            arquivos.Add(new ArquivoSkin(10, "10_FUNDO.jpg"));
            arquivos.Add(new ArquivoSkin(11, "11_PAGAMENTO.jpg"));
            arquivos.Add(new ArquivoSkin(30, "30_INFO_ADICIONAL.jpg"));
        }
    }
}
