/*
 * Moves a picture between a file and XML. LoadPicXml reads a file the user picks and
 * Base64-encodes it into a new image element added under the root of pic.xml. It then saves the
 * result as docSave.xml beside the executable. SavePicXml reads docSave.xml back and decodes the
 * content of each image element, in document order, into the file the user names, so it depends on
 * docSave.xml already existing. Both methods report completion or any exception in a message box.
 */
using System;
using System.Xml;                                               // 引进需要的命名空间。   
using System.IO;
using System.Windows.Forms;

namespace MainPanel.Code
{
    class productPic
    {
        private OpenFileDialog openFileDialog1 = new OpenFileDialog() ;
        private SaveFileDialog saveFileDialog1 = new SaveFileDialog();

        public void LoadPicXml()
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();                 // 实例化XmlDocument对象。  
                    // The template is read from pic.xml but the result is written to docSave.xml,
                    // so pic.xml is not modified here.
                    string defaultPicConfig = Application.StartupPath + "\\pic.xml";
                    doc.Load(defaultPicConfig);

                    // 构造新节点。  
                    XmlElement picNeed = doc.CreateElement("image");
                    using FileStream pStream = new FileStream(openFileDialog1.FileName, FileMode.Open);                            // 将图片读取到流当中。  
                    using BinaryReader bReader = new BinaryReader(pStream);
                    byte[] itmes = new byte[bReader.BaseStream.Length];
                    bReader.Read(itmes, 0, Convert.ToInt32(bReader.BaseStream.Length));
                    String sBase64 = Convert.ToBase64String(itmes);
                    pStream.Close();
                    bReader.Close();
                    XmlText xText = doc.CreateTextNode(sBase64);
                    doc.DocumentElement.AppendChild(picNeed);
                    // LastChild is the image element appended on the line above, so the Base64
                    // text becomes that element's content.
                    doc.DocumentElement.LastChild.AppendChild(xText);
                    doc.Save(Application.StartupPath + "\\docSave.xml");
                    MessageBox.Show("读写结束！");
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }
        public void SavePicXml()
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    int byteRead = 0;
                    int bytSize = 1044;
                    using XmlTextReader xReader = new XmlTextReader(Application.StartupPath + "\\docSave.xml");
                    // A null resolver keeps the reader from fetching external resources, such as
                    // DTDs, that the file references.
                    xReader.XmlResolver = null;
                    using FileStream fStream = new FileStream(saveFileDialog1.FileName, FileMode.Create);
                    using BinaryWriter bWritter = new BinaryWriter(fStream);
                    byte[] bBuffer = new byte[bytSize];
                    while (xReader.Read())
                    {
                        if ((xReader.NodeType == XmlNodeType.Element) && (xReader.Name == "image"))
                        {
                            do
                            {
                                // ReadBase64 decodes up to 1044 bytes per call, and a short read
                                // ends the loop; for example, 2500 decoded bytes are written as
                                // 1044, 1044 and 412.
                                byteRead = xReader.ReadBase64(bBuffer, 0, bytSize);
                                bWritter.Write(bBuffer, 0, byteRead);
                            } while (bytSize <= byteRead);
                        }
                    }

                    bWritter.Flush();
                    bWritter.Close();
                    fStream.Close();
                    xReader.Close();
                    MessageBox.Show("读写结束！");
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }



    }
}
