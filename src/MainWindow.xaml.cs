using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Diagnostics;

namespace YFM
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// This is loaded once, when the type is first used. A missing options.xml, or a missing
        /// main, option or DefaultFolder node, stops the window from being created.
        /// </summary>
        static XElement Options = XDocument.Load("options.xml").Element("options");

        /// <summary>
        /// The saved folder must end with a backslash, because list entries are appended to it
        /// directly.
        /// </summary>
        string CurrentDir = Options.Element("main").Element("option").Attribute("DefaultFolder").Value;
        string PreviousDir = "";
        string CurrentFile = "";
        string CurrentPath = "";

        public MainWindow()
        {
            // Загрузка компонентов (Не трогать!)
            InitializeComponent();
            // Устанавливаем текущую папку в строку поиска
            TextBox_DirPath.Text = CurrentDir;
            // Показываем все, что есть в текущей папке в поле списка
            GetFiles(CurrentDir);

        }

        void GetFiles(string path)
        {
            try
            {
                // Every action button works on CurrentPath, so it must be set before the folder,
                // file or error branches below.
                CurrentPath = path;
                // Если path указывает на папку, показываем ее содержимое
                if (Directory.Exists(path))
                {

                    try
                    {
                        PreviousDir = CurrentDir;
                        // The new folder is built from the selected name appended to CurrentDir.
                        // When nothing is selected, SelectedItem is null and the throw is
                        // swallowed, so CurrentDir stays unchanged while PreviousDir is already
                        // overwritten.
                        CurrentDir = CurrentDir + ListView_Files.SelectedItem.ToString() + @"\";
                    }
                    catch
                    {

                    }
                    // Clearing a list with a selected item raises SelectionChanged at once, and
                    // that nested call lists CurrentDir (or restores it to the folder of a chosen
                    // file). The second Clear removes what it listed, and CurrentDir is listed
                    // below, so every entry appears once.
                    ListView_Files.Items.Clear();
                    ListView_Files.Items.Clear();
                    // Перебираем все файлы и папки
                    foreach (string d in Directory.GetDirectories(CurrentDir))
                    {
                        // и добавляем их в поле списка
                        ListView_Files.Items.Add(d.Replace(CurrentDir, ""));
                    }
                    foreach (string f in Directory.GetFiles(CurrentDir))
                    {
                        ListView_Files.Items.Add(f.Replace(CurrentDir, ""));
                    }
                }
                // Если путь не указывает на папку, то попытаемся понять, не является ли он файлом
                else if (File.Exists(path.TrimEnd('\\')))
                {
                    // Убираем из пути конечные слеши, чтобы из него получить путь к файлу
                    path = path.TrimEnd('\\');
                    CurrentPath = path;
                    // Устанавливаем путь к файлу как имя в надписи над полем текста
                    Label_Filename.Content = path;

                    // Проверяем, имеет ли файл расширение txt
                    if (Path.GetExtension(path) == ".txt")
                    {
                        // Записываем содержимое файла в поле текста
                        TextBox_FileContents.Text = File.ReadAllText(path);
                    }
                    // Если не имеет
                    else
                    {
                        // Показываем надпись, что предпросмотр недоступен
                        TextBox_FileContents.Text = "Предпросмотр недоступен.";
                    }
                    // Opening a file also passed through the selection step that appended the file
                    // name to CurrentDir. This restores the folder saved there, so CurrentDir
                    // keeps pointing at a folder.
                    CurrentDir = PreviousDir;
                    CurrentFile = path;
                }
                // Когда путь ведет в ниоткуда
                else
                {
                    // Выводим ошибку
                    MessageBox.Show("Путь " + path + " не существует.", "", MessageBoxButton.OK, MessageBoxImage.Hand);

                    DirectoryInfo parent = new DirectoryInfo(CurrentDir);

                    // A missing path falls back to the parent of CurrentDir, or to C:\ at a drive
                    // root. The recursive call can repeat this, but each step moves up one level
                    // and stops at the root.
                    CurrentDir = (parent.Parent == null) ? @"C:\" : parent.Parent.FullName.TrimEnd('\\') + @"\";
                    GetFiles(CurrentDir);
                    TextBox_DirPath.Text = CurrentDir;
                }

            }
            catch { }
        }

        // Когда пользователь нажимает кнопку Перейти
        private void Button_Go_Click(object sender, RoutedEventArgs e)
        {
            // Отображаем папку, указанную в строке, в поле списка, добавляя к ней \
            CurrentDir = TextBox_DirPath.Text.TrimEnd('\\') + @"\";
            GetFiles(CurrentDir);
        }

        private void ListView_Files_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Clearing the list inside GetFiles raises SelectionChanged again with nothing
            // selected. That nested call only reloads CurrentDir, because the selection step fails
            // on the null item.
            GetFiles(CurrentDir);
            TextBox_DirPath.Text = CurrentDir;
        }

        // Назад
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo parent = new DirectoryInfo(CurrentDir);
            // Going up from C:\ gives a null Parent, so the view stays at C:\.
            CurrentDir = (parent.Parent == null) ? @"C:\" : parent.Parent.FullName.TrimEnd('\\') + @"\";
            GetFiles(CurrentDir);
            TextBox_DirPath.Text = CurrentDir;
        }

        // Открыть
        private void Button_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(CurrentPath);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex + "\n" + CurrentDir + " " + CurrentFile + " " + CurrentPath);
            }
        }

        // Удалить
        private void Button_Delete_Click(object sender, RoutedEventArgs e)
        {
            bool isFolder = Directory.Exists(CurrentPath);

            try
            {
                if (isFolder)
                {
                    Directory.Delete(CurrentPath, true);
                }
                else
                {
                    File.Delete(CurrentPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Y File Manager", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            GetFiles(CurrentDir);
        }

        // Копировать
        private void Button_Copy_Click(object sender, RoutedEventArgs e)
        {
            // If the dialog is cancelled, it returns an empty string, which makes the copy throw
            // inside the try; no error is shown then.
            var path = Microsoft.VisualBasic.Interaction.InputBox("Укажите место для копирования:", "Y File Manager", CurrentPath);

            try
            {
                File.Copy(CurrentPath, path);
            }
            catch (Exception ex)
            {
                if (path != "")
                    MessageBox.Show(ex.Message, "Y File Manager", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            GetFiles(CurrentDir);
        }

        // Сместить
        private void Button_Move_Click(object sender, RoutedEventArgs e)
        {
            var path = Microsoft.VisualBasic.Interaction.InputBox("Введите место для перемещения:", "Y File Manager", CurrentPath);
            bool isFolder = Directory.Exists(CurrentPath);

            try
            {
                if (isFolder)
                {
                    Directory.Move(CurrentPath, path);
                }
                else
                {
                    File.Move(CurrentPath, path);
                }
            }
            catch (Exception ex)
            {
                if (path != "")
                    MessageBox.Show(ex.Message, "Y File Manager", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            GetFiles(CurrentDir);
        }

        // Переименовать
        private void Button_Rename_Click(object sender, RoutedEventArgs e)
        {
            var newFilename = Microsoft.VisualBasic.Interaction.InputBox("Введите новое имя", "Y File Manager", CurrentPath);
            try
            {
                if (Directory.Exists(CurrentPath))
                {
                    // A folder is renamed through CurrentDir, and a file through CurrentFile,
                    // while the check above uses CurrentPath.
                    Directory.Move(CurrentDir, newFilename);
                }
                else
                {
                    File.Move(CurrentFile, newFilename);
                }
            }
            catch (Exception ex)
            {
                if (newFilename != "")
                    MessageBox.Show(ex.Message, "Y File Manager", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            GetFiles(CurrentDir);
        }

        // Создать папку
        private void Button_MkDir_Click(object sender, RoutedEventArgs e)
        {
            var foldername = Microsoft.VisualBasic.Interaction.InputBox("Введите имя папки", "Y File Manager", "");

            // An empty name means the prompt was cancelled.
            if (Directory.Exists(CurrentPath) && foldername != "")
            {
                // The extra backslash doubles the separator, because CurrentDir already ends with
                // one. Windows accepts the doubled separator.
                try
                {
                    Directory.CreateDirectory(CurrentDir + @"\" + foldername);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Y File Manager", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                CurrentDir = CurrentDir + foldername + @"\";
                TextBox_DirPath.Text = CurrentDir;
                GetFiles(CurrentDir);
            }
        }

        // Создать файл
        private void Button_New_Click(object sender, RoutedEventArgs e)
        {
            var filename = Microsoft.VisualBasic.Interaction.InputBox("Enter file name:", "Y File Manager", "untitled.txt");

            // An empty name means the prompt was cancelled.
            if (Directory.Exists(CurrentPath) && filename != "")
            {
                // CreateNew refuses an existing file instead of emptying it. Dispose closes the
                // handle so the new file can be listed, opened or deleted right away.
                try
                {
                    new FileStream(CurrentDir + filename, FileMode.CreateNew).Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Y File Manager", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                GetFiles(CurrentDir);
            }
        }

        // О программе
        private void Button_About_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("YFM is a fast GUI file manager\n\nMade by AlteDor, http://author-site.example/", "About YFM");
        }
    }

}
