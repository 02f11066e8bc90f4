/*
 * A window that takes a test database name, target folder, optional .dt dump, test user name and
 * platform version, and turns them into a batch script shown read-only. Nothing is run; the user
 * copies the script to the clipboard or saves it as a .bat file. Generate rebuilds the script from
 * the current field values each time it is pressed, and Exe picks the executable path from the
 * platform box. PrepareShot fills sample values and generates, both for the screenshot mode
 * inherited from KyForm and for the sample button.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ObleRio;
 
namespace ObleRio.TestServerHazir {
    public class MainForm:KyForm {
        const string AboutText=
            "Lokal test üçün 1C fayl bazası və test istifadəçisi hazırlama əmrlərini yaradır.\n\n"+
            "Yeniləmədən öncə sınaq, yeni funksionalın testi və ya təlim üçün təhlükəsiz bir test bazasına ehtiyacınız olanda — "+
            "baza adını və yolu verin, hazır əmrləri kopyalayıb icra edin. Əmrlər göstərilir, heç nə avtomatik işə salınmır.";
        readonly TextBox _name=new TextBox(),_dir=new TextBox(),_src=new TextBox(),_user=new TextBox();
        readonly ComboBox _platform=new ComboBox();
        readonly TextBox _out=new TextBox();
        public MainForm():base("Test Server Hazırlayıcı","Lokal test bazası və istifadəçi üçün hazır əmrlər",AboutText){
            Label L(string t){return new Label{Text=t,AutoSize=true,ForeColor=Ky.Gray,Anchor=AnchorStyles.Left,Margin=new Padding(0,9,8,0)};}
            void Cfg(TextBox t){t.Width=450;t.Font=Ky.UiFont;t.Margin=new Padding(0,5,0,0);}
            // Three columns: labels at 150 pixels, inputs at 470 pixels to hold the 450-pixel
            // boxes, and an auto-sized column for the browse buttons.
            var g=new TableLayoutPanel{Dock=DockStyle.Top,ColumnCount=3,AutoSize=true,Padding=new Padding(0,6,0,6)};
            g.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,150));
            g.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute,470));
            g.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            Cfg(_name);Cfg(_dir);Cfg(_src);Cfg(_user);
            _name.Text="Ticaret_TEST";
            _dir.Text=@"D:\1C_Test\Ticaret_TEST";
            _src.Text=@"D:\Yedek\Ticaret.dt"; // boşdursa boş baza yaranır
            _user.Text="Tester";
            _platform.DropDownStyle=ComboBoxStyle.DropDown;_platform.Width=200;_platform.Margin=new Padding(0,5,0,0);
            // If the platform list comes back empty, one version string is added, so setting
            // SelectedIndex to 0 below always has an item to select.
            foreach(var p in KyOneC.Platforms())_platform.Items.Add(p);
            if(_platform.Items.Count==0)_platform.Items.Add("8.3.24.1548");
            // The combo box can be typed into; a typed value is not a KyOneC.Platform, so Exe
            // builds the default path with the typed version.
            _platform.SelectedIndex=0;
            g.Controls.Add(L("Test baza adı:"),0,0);g.Controls.Add(_name,1,0);
            g.Controls.Add(L("Hədəf qovluq:"),0,1);g.Controls.Add(_dir,1,1);
            g.Controls.Add(Ky.Btn("Seç...",false,delegate{
             // The chosen folder is combined with the current base name, e.g. C:\X and
             // Ticaret_TEST give C:\X\Ticaret_TEST; renaming the base afterwards does not change
             // the folder.
             using(var fd=new FolderBrowserDialog())if(fd.ShowDialog(this)==DialogResult.OK)_dir.Text=Path.Combine(fd.SelectedPath,_name.Text);}),2,1);
            g.Controls.Add(L("Mənbə (.dt / boş):"),0,2);g.Controls.Add(_src,1,2);
            g.Controls.Add(Ky.Btn("Fayl...",false,delegate{
             using(var fd=new OpenFileDialog{Filter=".dt dump (*.dt)|*.dt|Bütün fayllar|*.*"})if(fd.ShowDialog(this)==DialogResult.OK)_src.Text=fd.FileName;}),2,2);
            g.Controls.Add(L("Test istifadəçi:"),0,3);g.Controls.Add(_user,1,3);
            g.Controls.Add(L("Platforma:"),0,4);g.Controls.Add(_platform,1,4);
            var act=new FlowLayoutPanel{Dock=DockStyle.Top,Height=44,WrapContents=false,Padding=new Padding(0,6,0,6)};
            act.Controls.Add(Ky.Btn("⚙  Əmrləri yarat",true,delegate{Generate();}));
            act.Controls.Add(Ky.Btn("Nümunə",false,delegate{PrepareShot();}));
            // Copy does nothing while the output is empty, because Clipboard.SetText does not
            // accept an empty string.
            act.Controls.Add(Ky.Btn("Kopyala",false,delegate{if(_out.TextLength>0){Clipboard.SetText(_out.Text);Status="Əmrlər panoya kopyalandı.";}}));
            act.Controls.Add(Ky.Btn("Fayla yaz (.bat)",false,delegate{Save();}));
            _out.Multiline=true;_out.ReadOnly=true;_out.ScrollBars=ScrollBars.Both;_out.WordWrap=false;
            _out.Dock=DockStyle.Fill;_out.Font=Ky.Mono;_out.BackColor=Color.White;
            _out.BorderStyle=BorderStyle.FixedSingle;
            // Body docks in reverse order of addition: the grid takes the top, the button row sits
            // below it, and the output box fills the rest.
            Body.Controls.Add(_out);Body.Controls.Add(act);Body.Controls.Add(g);
            Status="Sahələri doldurub \"Əmrləri yarat\" düyməsini basın.";
        }
        string Exe(){
            // A typed entry or the string added as a fallback is no installed platform, which leads to
            // the default executable path with the version that the box shows.
            var p=_platform.SelectedItem as KyOneC.Platform;
            string shown=_platform.Text.Trim();
            // Example: a listed platform selected with its text unchanged gives p.Exe; if the text
            // is edited to 8.3.25.1000, the result is C:\Program
            // Files\1cv8\8.3.25.1000\bin\1cv8.exe.
            return p==null||p.ToString()!=shown?@"C:\Program Files\1cv8\"+shown+@"\bin\1cv8.exe":p.Exe;
        }
        void Generate(){
            // Each field is trimmed and then inserted as typed into the quoted command lines
            // below.
            string exe=Exe(),name=_name.Text.Trim(),dir=_dir.Text.Trim(),src=_src.Text.Trim(),usr=_user.Text.Trim();
            var sb=new StringBuilder();
            sb.AppendLine("@echo off");
            sb.AppendLine("rem === ObleRio: lokal test bazası hazırlama ===");
            sb.AppendLine("rem Baza: "+name+"  |  Qovluq: "+dir);
            // Sets the console code page to UTF-8, matching the UTF-8 file that Save writes, so
            // non-ASCII paths and remarks come through.
            sb.AppendLine("chcp 65001 >nul");
            sb.AppendLine();
            sb.AppendLine("rem 1) Qovluq yarat");
            sb.AppendLine("if not exist \""+dir+"\" mkdir \""+dir+"\"");
            sb.AppendLine();
            sb.AppendLine("rem 2) Boş fayl bazası yarat");
            sb.AppendLine("\""+exe+"\" CREATEINFOBASE File=\""+dir+"\";Locale=\"az_AZ\" /UseTemplate \"\"");
            sb.AppendLine();
            // The restore step is written only for a non-empty source ending in .dt in any letter
            // case, e.g. BACKUP.DT; any other value, an empty box included, gets just a remark.
            if(src.Length>0 && src.ToLowerInvariant().EndsWith(".dt")){
                sb.AppendLine("rem 3) .dt dump-dan bərpa (test məlumatı)");
                sb.AppendLine("\""+exe+"\" CONFIG /F\""+dir+"\" /RestoreIB \""+src+"\"");
                sb.AppendLine();
            } else {sb.AppendLine("rem 3) Mənbə .dt verilmədi — boş baza qalır (demo data sonradan yüklənə bilər)");sb.AppendLine();}
            sb.AppendLine("rem 4) Test istifadəçisi (admin hüquqları, parolsuz) — yalnız test üçün");
            // An empty user name still produces this line, with an empty quoted name after /CreateUser.
            sb.AppendLine("\""+exe+"\" ENTERPRISE /F\""+dir+"\" /C\"\" /CreateUser \""+usr+"\" & rem (istifadəçi 1C konfiquratorunda yaradılır)");
            sb.AppendLine();
            sb.AppendLine("rem 5) ibases.v8i siyahısına əlavə (əl ilə və ya 1CEStart ilə)");
            // The entry for the infobase list is written as remarks, so running the script leaves
            // it untouched and the user copies it by hand.
            sb.AppendLine("rem ["+name+"]");
            sb.AppendLine("rem Connect=File=\""+dir+"\";");
            sb.AppendLine("rem OrderInList=100");
            sb.AppendLine("rem Folder=/Test");
            sb.AppendLine();
            sb.AppendLine("echo Hazirdir. Test bazasi: "+dir);
            sb.AppendLine("pause");
            // Each run replaces the previous output as a whole.
            _out.Text=sb.ToString();
            Status="Əmrlər hazırdır. Diqqət: real icra üçün .bat faylını siz işə salırsınız (önizləmə rejimi).";
        }
        void Save(){
            // Without generated output there is nothing to save, so only a message is shown.
            if(_out.TextLength==0){Ky.Info(this,"Əvvəlcə əmrləri yaradın.");return;}
            using(var fd=new SaveFileDialog{Filter="Bat faylı (*.bat)|*.bat",FileName="test_baza_hazirla.bat"})
             if(fd.ShowDialog(this)==DialogResult.OK){File.WriteAllText(fd.FileName,_out.Text,new UTF8Encoding(false));Status="Saxlanıldı: "+fd.FileName;}
        }
        /// <summary>
        /// Overwrites the four text fields with fixed samples, keeps the platform selection, and
        /// generates the script.
        /// </summary>
        protected override void PrepareShot(){
            _name.Text="Ticaret_TEST";
            _dir.Text=@"D:\1C_Test\Ticaret_TEST";
            _src.Text=@"D:\Yedek\Ticaret_2026-11-20.dt";
            _user.Text="Tester";
            Generate();
        }
    }
 
    internal static class Program {
        [STAThread]
        static void Main(){ Ky.Run(delegate{return new MainForm();}); }
    }
}
