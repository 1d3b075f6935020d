/*
 * Merges several PDF files into one with PdfSharp. Every page of each input is copied, in list
 * order, into a new document, which is then saved to one path. Failure is reported through a false
 * return value and the Message text, not by throwing.
 */
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Collections.Generic;

namespace DrawingManagementParking.Converter
{
    internal class CombinePdf
    {
        /// <summary>
        /// Written only when Combine fails and never cleared, so after a successful call it still
        /// holds any earlier error.
        /// </summary>
        public string Message { set; get; }

        /// <summary>
        /// ctor
        /// </summary>
        public CombinePdf() { }

        /// <summary>
        /// PDF結合
        /// </summary>
        /// <param name="convertFile"></param>
        /// <param name="SavePath"></param>
        /// <returns></returns>
        public bool Combine(List<string> convertFile, string SavePath)
        {
            bool rtn = true;
            try
            {
                PdfDocument outputDocument = new PdfDocument();
                PdfDocument inputDocument;
                foreach (string file in convertFile)
                {
                    // PdfSharp only lets pages be added to another document when their source was
                    // opened in Import mode.
                    inputDocument = PdfReader.Open(file, PdfDocumentOpenMode.Import);
                    foreach (PdfPage page in inputDocument.Pages)
                    {
                        outputDocument.AddPage(page);
                    }
                    inputDocument.Close();
                }
                // If the list is empty, the output has no pages, and PdfSharp refuses to save such
                // a document. That exception is caught below and the method returns false.
                outputDocument.Save(SavePath);
                outputDocument.Close();
            }
            catch (System.Exception e)
            {
                // Any exception, from opening an input through to saving, ends the merge here. One
                // unreadable input therefore means no output file is written.
                rtn = false;
                this.Message = "PDF結合：" + e.Message;
            }
            return rtn;
        }
    }
}
