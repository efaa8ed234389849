/*
 * Builds a form with two top-docked buttons that both call one shared productPic instance, then
 * runs the form on the UI thread until it is closed.
 */
using System;
using System.Windows.Forms;
using MainPanel.Code;

namespace MainPanel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            productPic pic = new productPic();
            Button load = new Button() { Text = "图片写入XML", Dock = DockStyle.Top };
            Button save = new Button() { Text = "从XML还原图片", Dock = DockStyle.Top };
            // Both click handlers capture the same pic, so any state it keeps carries over between
            // clicks.
            load.Click += (sender, e) => pic.LoadPicXml();
            save.Click += (sender, e) => pic.SavePicXml();
            Form main = new Form() { Text = "MainPanel" };
            main.Controls.Add(save);
            main.Controls.Add(load);
            Application.Run(main);
        }
    }
}
