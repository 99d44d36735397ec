/*
 * Sends raw bytes to a Windows printer through the spooler functions in winspool.drv.
 * SendFileToPrinter and SendStringToPrinter both copy their content into unmanaged memory and pass
 * a pointer to SendBytesToPrinter. SendBytesToPrinter opens the printer, starts a RAW document and
 * page, writes the bytes, then closes each level in reverse order. Each helper frees its buffer
 * after the send, using the call that matches its allocator.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace QuadeNo.Impressoes
{
	// Estrutura e classe da API usada para enviar dados brutos para a impressora.
	// Aceita strings ANSI e buffers binários.
	public class RawPrinterHelper
	{
		// Structure and API declarations:
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public class DOCINFOA
		{
			/// <summary>
			/// The fields are marshalled as ANSI C strings, matching the document information that
			/// StartDocPrinterA reads at level 1.
			/// </summary>
			[MarshalAs(UnmanagedType.LPStr)]
			public string pDocName;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pOutputFile;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pDataType;
		}

		/// <summary>
		/// Abre a impressora e obtém um identificador para ela.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

		/// <summary>
		/// Fecha a interface com a impressora.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool ClosePrinter(IntPtr hPrinter);

		/// <summary>
		/// Notifica a impressão que irá receber dados.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]

		public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

		/// <summary>
		/// Notifica a impressão que a saída chegou ao fim.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool EndDocPrinter(IntPtr hPrinter);

		/// <summary>
		/// Inicia uma página.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool StartPagePrinter(IntPtr hPrinter);

		/// <summary>
		/// Termina de imprimir uma página.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool EndPagePrinter(IntPtr hPrinter);

		/// <summary>
		/// Escreve bytes para a impressora.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

		/// <summary>
		/// Este método envia bytes brutos para uma impressora denominada em szPrinterName.
		/// </summary>
		/// <param name="szPrinterName">Nome da impressora.</param>
		/// <param name="pBytes">Buffer binário.</param>
		/// <param name="dwCount">Tamanho do conteúdo.</param>
		/// <returns>true on success, false on failure.</returns>
		public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
		{
			// Each end or close call runs only when its matching start or open call succeeded. The
			// result is WritePrinter's success, so a failure at any earlier step leaves it false.
			Int32 dwError = 0, dwWritten = 0;
			IntPtr hPrinter = new IntPtr(0);
			DOCINFOA di = new DOCINFOA();
			bool bSuccess = false; // Assume falha a menos que você seja bem-sucedido.

			// Estrutura DOCINFO
			di.pDocName = "My C#.NET RAW Document";
			// RAW tells the spooler to pass the bytes to the printer unchanged; pOutputFile stays
			// null, so the job is not redirected to a file.
			di.pDataType = "RAW";

			// Abre a impressora.
			if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
			{
				// Inicia um trabalho de impressão na impressora.
				if (StartDocPrinter(hPrinter, 1, di))
				{
					// Inicia uma página.
					if (StartPagePrinter(hPrinter))
					{
						// Escreve seus bytes.
						bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
						// The page and document are ended even when WritePrinter fails, so the job
						// does not stay open.
						EndPagePrinter(hPrinter);
					}
					EndDocPrinter(hPrinter);
				}
				ClosePrinter(hPrinter);
			}
			// Se você não foi bem-sucedido, GetLastError pode informar o motivo.
			if (bSuccess == false)
			{
				// This works because every import is declared with SetLastError = true.
				dwError = Marshal.GetLastWin32Error();
			}
			return bSuccess;
		}

		/// <summary>
		/// Copies the byte array to a CoTaskMem buffer and sends it in a single WritePrinter call.
		/// </summary>
		public static bool SendBytesToPrinter(string szPrinterName, byte[] bytes)
		{
			IntPtr pBytes = Marshal.AllocCoTaskMem(bytes.Length);
			Marshal.Copy(bytes, 0, pBytes, bytes.Length);
			bool bSuccess = SendBytesToPrinter(szPrinterName, pBytes, bytes.Length);
			Marshal.FreeCoTaskMem(pBytes);
			return bSuccess;
		}

		/// <summary>
		/// Reads the whole file into memory, copies it to a CoTaskMem buffer and sends it in a
		/// single WritePrinter call. Convert.ToInt32 throws OverflowException for files larger than
		/// Int32.MaxValue bytes, before any unmanaged memory is allocated.
		/// </summary>
		public static bool SendFileToPrinter(string szPrinterName, string szFileName)
		{
			// Abrir o arquivo.
			FileStream fs = new FileStream(szFileName, FileMode.Open, FileAccess.Read);
			// Criar um BinaryReader na memória do arquivo.
			BinaryReader br = new BinaryReader(fs);
			Byte[] bytes = new Byte[fs.Length];
			// Ponteiro não gerenciado.
			IntPtr ptrUnmanagedBytes = new IntPtr(0);
			int nLength = Convert.ToInt32(fs.Length);
			// Ler o conteúdo do arquivo em uma matriz.
			bytes = br.ReadBytes(nLength);
			br.Close();
			// Alocar alguma memória não gerenciada para essa quantidade de bytes.
			ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLength);
			// Copiar o conteúdo do arquivo para a memória não gerenciada.
			Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLength);
			// Enviar os bytes não gerenciados para a impressora.
			bool bSuccess = SendBytesToPrinter(szPrinterName, ptrUnmanagedBytes, nLength);
			// Libera os bytes não gerenciados.
			Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
			return bSuccess;
		}

		/// <summary>
		/// Converts the string to ANSI bytes with the system code page and sends as many bytes as
		/// the string has characters. On a single-byte code page, "ABC" sends 3 bytes, and the
		/// trailing zero added by StringToCoTaskMemAnsi is not sent.
		/// </summary>
		public static bool SendStringToPrinter(string szPrinterName, string szString)
		{
			IntPtr pBytes;
			Int32 dwCount;
			// Quantos caracteres estão na string?
			dwCount = (szString.Length);
			// Suponha que a impressora espera ANSI texto, converta a string para ANSI.
			pBytes = Marshal.StringToCoTaskMemAnsi(szString);
			// Enviar a string Ansi convertida para a impressora.
			bool bSuccess = SendBytesToPrinter(szPrinterName, pBytes, dwCount);
			// Freed with FreeCoTaskMem to match the allocator used by StringToCoTaskMemAnsi.
			Marshal.FreeCoTaskMem(pBytes);
			return bSuccess;
		}
	}
}
