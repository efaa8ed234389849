using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using MainPanel.Code;
using Xunit;

namespace MainPanel.Tests
{
    public class productPicTests
    {
        private string dir = Application.StartupPath;

        // Starts Mono's timer thread while the tests run: the runner's Task.Delay after the last
        // test would otherwise start it during shutdown, which now and then aborts the process.
        static productPicTests()
        {
            System.Threading.Tasks.Task.Delay(1);
        }

        // Sets the file name on the job's own dialog, then lets a timer press the AcceptButton
        // of the newest open form (the dialog, then the message box) while the job runs; after
        // four presses it closes them, so a job that keeps asking fails instead of hanging.
        private void Run(productPic pic, string field, string fileName, Action job)
        {
            FileDialog dialog = (FileDialog)typeof(productPic).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pic);
            dialog.FileName = fileName;
            int presses = 0;
            Timer timer = new Timer() { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                if (Application.OpenForms.Count > 0)
                {
                    Form form = Application.OpenForms[Application.OpenForms.Count - 1];
                    if (presses++ < 4)
                    {
                        form.BeginInvoke(new Action(form.AcceptButton.PerformClick));
                    }
                    else
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            job();
            timer.Dispose();
        }

        private string Write(string name, int size)
        {
            byte[] data = new byte[size];
            new Random(size).NextBytes(data);
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void LoadPicXmlKeepsOnlyTheLatestImageUnderTheTemplateRoot()
        {
            File.Delete(Path.Combine(dir, "docSave.xml"));
            productPic pic = new productPic();
            Run(pic, "openFileDialog1", Write("first.bin", 100), pic.LoadPicXml);
            string second = Write("second.bin", 200);
            Run(pic, "openFileDialog1", second, pic.LoadPicXml);

            XmlDocument template = new XmlDocument();
            template.Load(Path.Combine(dir, "pic.xml"));
            XmlDocument saved = new XmlDocument();
            saved.Load(Path.Combine(dir, "docSave.xml"));
            Assert.Equal(template.DocumentElement.Name, saved.DocumentElement.Name);
            XmlNodeList images = saved.DocumentElement.SelectNodes("image");
            Assert.Single(images);
            Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(second)), images[0].InnerText);
        }

        [Fact]
        public void SavePicXmlRestoresThePictureIntoANewFile()
        {
            productPic pic = new productPic();
            string picture = Write("picture.bin", 5000);
            Run(pic, "openFileDialog1", picture, pic.LoadPicXml);
            string copy = Path.Combine(dir, "copy.bin");
            File.Delete(copy);
            Run(pic, "saveFileDialog1", copy, pic.SavePicXml);

            Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(copy));
        }
    }
}
