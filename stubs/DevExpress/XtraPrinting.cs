// Stand-in for the DevExpress library built on WinForms: the printing system's page settings and print events (DevExpress.XtraPrinting).
using System;
using System.ComponentModel;
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
    public delegate void PrintDocumentEventHandler(object sender, PrintDocumentEventArgs e);

    public class PrintDocumentEventArgs : EventArgs
    {
        public PrintDocumentEventArgs(PrintDocument printDocument)
        {
            PrintDocument = printDocument;
        }

        /// <summary>
        /// The document about to print; its printer settings may still be changed.
        /// </summary>
        public PrintDocument PrintDocument { get; }
    }

    public class XtraPageSettings
    {
        public bool Landscape { get; set; }
    }

    /// <summary>
    /// Holds the page settings of what is printed and raises StartPrint as printing starts.
    /// </summary>
    public class PrintingSystem : Component, ISupportInitialize
    {
        public PrintingSystem()
        {
        }

        public PrintingSystem(IContainer container)
        {
            container.Add(this);
        }

        public event PrintDocumentEventHandler StartPrint;

        public XtraPageSettings PageSettings { get; } = new XtraPageSettings();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
