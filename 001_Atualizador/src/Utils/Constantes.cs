/*
 * Holds build-time values shared across the updater: file names, one-letter flags, numeric codes,
 * folder paths, screen resolution names and the database version steps. Being const, each value is
 * copied into every caller when it is built, so changing one means rebuilding whatever references
 * it.
 */
namespace Atualizador.Utils
{
    public static class Constantes
    {
        /// <summary>
        /// Name of the configuration file that CopiarDiretorio keeps when it replaces a destination
        /// folder.
        /// </summary>
        public const string ARQUIVO_CONFIGURACAO = "IDSolucao.xml";
        public const string BEMASAT_DLL = "BemaSAT.dll";
        public const string BEMASAT_XML = "bemasat.xml";
        /// <summary>
        /// These one-letter flags are what ObterFlagConvenio returns; CONVENIO_SAT is also its
        /// fallback for any other TConvenio value.
        /// </summary>
        public const string CONVENIO_ECF = "E";
        public const string CONVENIO_NFCE = "C";
        public const string CONVENIO_NFE = "N";
        public const string CONVENIO_SAT = "S";
        public const int COD_ERRO = 2;
        public const int COD_EX_CAMINHO_BANCO_INVALIDO_FIREBIRD = 335544344;
        public const string COD_EX_USUARIO_SENHA_INVALIDOS_POSTGRES = "28P01";
        public const int COD_EX_USUARIO_SENHA_INVALIDOS_FIREBIRD = 335544472;
        public const int COD_EX_PORTA_INVALIDA = -2147467259;
        public const int COD_SUCESSO = 1;
        public const string DIRETORIO_PUBLICACAO = @"C:\inetpub\wwwroot\";
        public const string FLAG_SIM = "S";
        public const string FLAG_NAO = "N";
        /// <summary>
        /// Used by ObterDiretorioBackup to name the daily backup folder: four-digit year, two-digit
        /// month and two-digit day joined by underscores, so the folders sort by date.
        /// </summary>
        public const string FMT_DATA_EUA = "yyyy_MM_dd";
        public const string IP_LOCAL = "127.0.0.1";
        public const int MODELO_NFCE = 65;
        public const int MODELO_NFE = 55;
        public const string MODELO_ID_BRASIL = "SERVICE";
        public const int MODELO_SAT = 59;
        public const string NOME_ID_MANAGER = "IDManager";
        public const int PARAMETRO_DIRETORIO_CONTABILISTA = 2;
        public const int PARAMETRO_EMAIL_CONTABILISTA = 3;
        public const int PARAMETRO_CLIENTE_GERENCIAL = 4;
        public const int PARAMETRO_NUMERO_PDV_CONCENTRADOR = 1;
        public const int PARAMETRO_PAF_CONVENIO = 129;
        public const int PARAMETRO_PAF_VERSAO = 140;
        public const int PARAMETRO_VERSAO_BANCO = 5;
        public const int PORTA_SERVICO_LICENCA = 8083;
        public const string RESOLUCAO_1024_768 = "1024x768";
        public const string RESOLUCAO_1360_768 = "1360x768";
        public const string RESOLUCAO_1600_900 = "1600x900";
        public const string RESOLUCAO_UNIVERSAL = "UNIVERSAL";
        public const string URL_SERVICO_LICENCA = "licenca.servico.example";
        /// <summary>
        /// These values make up the list in Versoes, in this ascending order. Each has one decimal
        /// place, so formatting keeps it: 4.0m is written as "4.0", not "4".
        /// </summary>
        public const decimal VALOR_VERSAO_3_0 = 3.0m;
        public const decimal VALOR_VERSAO_3_1 = 3.1m;
        public const decimal VALOR_VERSAO_3_2 = 3.2m;
        public const decimal VALOR_VERSAO_3_3 = 3.3m;
        public const decimal VALOR_VERSAO_3_4 = 3.4m;
        public const decimal VALOR_VERSAO_3_5 = 3.5m;
        public const decimal VALOR_VERSAO_3_6 = 3.6m;
        public const decimal VALOR_VERSAO_3_7 = 3.7m;
        public const decimal VALOR_VERSAO_3_8 = 3.8m;
        public const decimal VALOR_VERSAO_4_0 = 4.0m;
        public const decimal VALOR_VERSAO_5_0 = 5.0m;
        public const decimal VALOR_VERSAO_5_1 = 5.1m;
        public const decimal VALOR_VERSAO_5_2 = 5.2m;
        public const decimal VALOR_VERSAO_5_3 = 5.3m;
        public const decimal VALOR_VERSAO_5_4 = 5.4m;
    }
}
