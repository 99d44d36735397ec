/*
 * Stand-in for the receipt printer devices: the vendor DLLs MP2032.dll (Bematech),
 * InterfaceEpsonNF.dll (Epson) and DarumaFrameWork.dll (Daruma), and the raw printing calls of
 * winspool.Drv. It writes what it is sent (text, barcode and QR code data, cuts, raw bytes) to one
 * file per port or printer, <port>.txt, in the folder named by $DISPOSITIVOS_DIR
 * (/tmp/dispositivos when unset), and answers as the device does on success.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

static char porta[256] = "SEM_PORTA";

static FILE *abrir(const char *nome)
{
    const char *pasta = getenv("DISPOSITIVOS_DIR");
    char caminho[1024], arquivo[256];
    size_t i;

    if (pasta == NULL || *pasta == '\0')
        pasta = "/tmp/dispositivos";
    mkdir(pasta, 0777);
    snprintf(arquivo, sizeof arquivo, "%s", nome);
    for (i = 0; arquivo[i]; i++)
        if (arquivo[i] == '/' || arquivo[i] == '\\')
            arquivo[i] = '_';
    snprintf(caminho, sizeof caminho, "%s/%s.txt", pasta, arquivo);
    return fopen(caminho, "ab");
}

static int escrever(const char *nome, const char *formato, const char *texto)
{
    FILE *arquivo = abrir(nome);
    if (arquivo == NULL)
        return 0;
    fprintf(arquivo, formato, texto ? texto : "");
    fclose(arquivo);
    return 1;
}

static int definir_porta(const char *nova)
{
    snprintf(porta, sizeof porta, "%s", nova && *nova ? nova : "SEM_PORTA");
    return 1;
}

/* MP2032.dll and InterfaceEpsonNF.dll */
int IniciaPorta(const char *nova) { return definir_porta(nova); }
int FechaPorta(void) { return 1; }
int ConfiguraModeloImpressora(int modelo) { return 1; }
int ConfiguraTaxaSerial(int taxa) { return 1; }
int ConfiguraCodigoBarras(int altura, int largura, int posicao, int fonte, int margem) { return 1; }
int FormataTX(const char *texto, int letra, int italico, int sublinhado, int expandido, int negrito) { return escrever(porta, "%s", texto); }
int ImprimeCodigoBarrasCODE128(const char *codigo) { return escrever(porta, "[CODE128 %s]\n", codigo); }
int ImprimeCodigoQRCODE(int nivel, int modulo, int reduzida, int versao, int tipo, const char *conteudo) { return escrever(porta, "[QRCODE %s]\n", conteudo); }
int AcionaGuilhotina(int parcial) { return escrever(porta, "%s", "[GUILHOTINA]\n"); }

/* DarumaFrameWork.dll */
int regPortaComunicacao_DUAL_DarumaFramework(const char *nova) { return definir_porta(nova); }
int rStatusImpressora_DUAL_DarumaFramework(void) { return 1; }
int eDefinirProduto_Daruma(const char *produto) { return 1; }
int iImprimirTexto_DUAL_DarumaFramework(const char *texto, int tamanho) { return escrever(porta, "%s", texto); }
int iAutenticarDocumento_DUAL_DarumaFramework(const char *texto, const char *local, const char *espera) { return escrever(porta, "[AUTENTICACAO %s]\n", texto); }

/* winspool.Drv: the handle is a copy of the printer name, and each write goes to its file. */
int OpenPrinterA(const char *impressora, void **handle, void *padrao) { *handle = strdup(impressora ? impressora : ""); return 1; }
int StartDocPrinterA(void *handle, int nivel, void *documento) { return 1; }
int StartPagePrinter(void *handle) { return 1; }
int EndPagePrinter(void *handle) { return 1; }
int EndDocPrinter(void *handle) { return 1; }
int ClosePrinter(void *handle) { free(handle); return 1; }

int WritePrinter(void *handle, const void *bytes, int quantidade, int *escritos)
{
    FILE *arquivo = abrir((const char *)handle);
    if (arquivo == NULL)
        return 0;
    *escritos = (int)fwrite(bytes, 1, (size_t)quantidade, arquivo);
    fclose(arquivo);
    return 1;
}
