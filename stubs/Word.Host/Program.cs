// Stand-in for the Word host program's window: it loads the add-in of the folder given (an Office add-in such as the
// Office starter, with its startup.json), opens a new document and shows the document with the add-in's ribbons until the
// window is closed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Word.Host
{
    public static class Program
    {
        /// <summary>
        /// Word.Host.exe add-in-folder add-in-assembly add-in-type
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: Word.Host.exe <add-in folder> <add-in assembly> <add-in type>");
                return 2;
            }

            WordHost host = WordHost.Create(args[0]);
            try
            {
                host.Load(args[1], args[2]);
            }
            catch (InvalidOperationException e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            host.NewDocument(string.Empty);
            Console.WriteLine("Documents: " + string.Join(", ", host.DocumentNames));
            Console.WriteLine("Ribbons: " + string.Join(", ", host.RibbonTypes));

            var form = new Form { Text = string.Join(", ", host.DocumentNames) + " - Word (stand-in)", Size = new Size(900, 600) };
            form.Controls.Add(new TextBox { Multiline = true, Dock = DockStyle.Fill, ReadOnly = true, Lines = host.RibbonLines, ScrollBars = ScrollBars.Vertical });
            form.FormClosed += (sender, e) => host.Shutdown();
            Application.Run(form);
            return 0;
        }
    }
}
