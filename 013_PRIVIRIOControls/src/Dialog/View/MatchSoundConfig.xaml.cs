/*
 * Edits two user settings, whether alarm sound is on and which WAV file plays, through a window
 * that is its own DataContext. On Loaded it makes sure the ConfigSounds folder exists under the
 * current working directory, reads the saved settings, then builds AudioFiles from LocalRepo
 * entries filed under the item named 匹配声音. Import copies a WAV into ConfigSounds and rebuilds the
 * list, delete removes the selected file's copy there and its list entry, and test plays it
 * through HXSound. OK writes both settings with sqliteDbOperate and closes; the setters raise
 * PropertyChanged and ask WPF to requery command states.
 */
using COM.Model;
using DB.Database;
using TORREBEX.Tools.Entity;
using TORREBEX.WPF.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using COM.ClientServicePack;
using System.ComponentModel;

namespace PRIVIRIO.Controls.Dialog.View
{
    /// <summary>
    /// MatchSoundConfig.xaml 的交互逻辑
    /// </summary>
    public partial class MatchSoundConfig : HsWindow, INotifyPropertyChanged
    {
        #region 属性定义

        private bool _isEnableSound;
        /// <summary>
        /// Kept in step with the checkbox on load; SaveConfiguration reads the checkbox itself, not
        /// this property.
        /// </summary>
        public bool IsEnableSound
        {
            get { return _isEnableSound; }
            set
            {
                if (_isEnableSound != value)
                {
                    _isEnableSound = value;
                    OnPropertyChanged(nameof(IsEnableSound));
                    // InvalidateRequerySuggested makes WPF call CanExecute on bound commands
                    // again, so their enabled states follow the new value.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        private ObservableCollection<AudioFileInfo> _audioFiles;
        /// <summary>
        /// Replaced wholesale by each LoadAudioFiles call; the notification lets the list rebind to
        /// the new collection.
        /// </summary>
        public ObservableCollection<AudioFileInfo> AudioFiles
        {
            get { return _audioFiles; }
            set
            {
                _audioFiles = value;
                OnPropertyChanged(nameof(AudioFiles));
            }
        }

        private AudioFileInfo _selectedAudio;
        public AudioFileInfo SelectedAudio
        {
            get { return _selectedAudio; }
            set
            {
                _selectedAudio = value;
                OnPropertyChanged(nameof(SelectedAudio));
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Computed properties without their own change notification; for example a selected
        /// default entry gives CanDelete false and CanTest true.
        /// </summary>
        public bool CanDelete => SelectedAudio != null && !SelectedAudio.IsDefault;
        public bool CanTest => SelectedAudio != null;

        #endregion

        #region 构造函数

        public MatchSoundConfig()
        {
            InitializeComponent();
            // Binding to the window itself is what exposes the properties above to the XAML.
            DataContext = this;

            // 初始化数据
            MatchSoundWind.Loaded += MatchSoundWind_Loaded;
        }

        private void MatchSoundWind_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Relative path, resolved against the process's current directory rather than the
                // executable's folder.
                if (!Directory.Exists("ConfigSounds"))
                {
                    Directory.CreateDirectory("ConfigSounds");
                    logOperate.LogInfo("创建声音文件夹: ConfigSounds");
                }
                // Settings are read before the list is built; an exception from either is logged
                // and shown, leaving whatever was loaded up to that point.
                LoadConfiguration();
                LoadAudioFiles();
            }
            catch (Exception ex)
            {
                logOperate.LogError("程序初始化错误: " + ex.Message);
                MessageBox.Show("程序初始化错误: " + ex.Message);
            }
        }

        #endregion

        #region 初始化方法
        /// <summary>
        /// 加载初始化状态的方法
        /// </summary>
        private void LoadConfiguration()
        {
            try
            {
                // 读取声音开关配置
                string openString = sqliteDbOperate.ReadUserProfile("系统设置", "开启报警声音", "1");
                // A missing setting defaults to "1", so sound is on until saved otherwise; any
                // stored value other than "1" means off.
                IsEnableSound = openString == "1";
                chkEnableSound.IsChecked = IsEnableSound;
                // 读取声音文件配置
                string selectedAudioPath = sqliteDbOperate.ReadUserProfile("系统设置", "报警声音", "");

                // A stored path is used only if its file still exists; otherwise SelectedAudio
                // stays null and OK will not close until a sound is picked.
                if (!string.IsNullOrEmpty(selectedAudioPath) && File.Exists(selectedAudioPath))
                {
                    SelectedAudio = new AudioFileInfo { FilePath = selectedAudioPath };
                }
            }
            catch (Exception ex)
            {
                logOperate.LogError($"加载配置错误: {ex.Message}");
            }
        }
        #endregion

        #region 核心功能
        /// <summary>
        /// 加载本地的声音文件
        /// </summary>
        private void LoadAudioFiles()
        {

            // Rebuilt from scratch, so a previously selected object is never one of the new
            // entries.
            AudioFiles = new ObservableCollection<AudioFileInfo>();

            // 查找匹配的配置文件夹
            var matchedFolder = LocalRepo.GetAllBaseInfo()
                .FirstOrDefault(x => x.HangItemName == "匹配声音");

            // The folder is the first repository entry with this name, and its sounds are the
            // entries whose ParId equals its HangItemCode; with no such entry AudioFiles stays
            // empty.
            if (matchedFolder == null)
            {
                logOperate.LogInfo("未找到'匹配声音'文件夹");
                return;
            }

            // 获取该文件夹下的所有声音配置项
            var soundItems = LocalRepo.GetAllBaseInfo()
                .Where(x => x.ParId == matchedFolder.HangItemCode)
                .ToList();

            if (soundItems.Count == 0)
            {
                logOperate.LogInfo("'匹配声音'文件夹下没有声音文件");
                return;
            }

            foreach (var item in soundItems)
            {
                // 从Value字段获取文件路径
                string filePath = item.Value as string;

                // Value is read with "as string", so a non-string Value becomes null and is
                // skipped here like an empty path.
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    logOperate.LogWarn($"声音项 {item.HangItemName} 的文件路径为空");
                    continue;
                }

                // 确定文件路径
                string fullPath;
                bool isDefault = false;

                // Example: Value "a.wav" is tried as ConfigSounds\a.wav and, if that is missing,
                // as a.wav relative to the working directory; a rooted value such as C:\s\a.wav is
                // used unchanged.
                if (Path.IsPathRooted(filePath))
                {
                    // 绝对路径
                    fullPath = filePath;
                }
                else
                {
                    // 相对路径 - 先在声音文件夹中查找
                    fullPath = Path.Combine("ConfigSounds", filePath);

                    // 如果不存在，尝试直接作为相对路径
                    if (!File.Exists(fullPath))
                    {
                        fullPath = filePath;
                    }
                }

                // 检查文件是否存在
                if (File.Exists(fullPath))
                {
                    // Only files that exist are listed, so the list shows repository entries whose
                    // files resolve, not every file in ConfigSounds.
                    AudioFiles.Add(new AudioFileInfo
                    {
                        FilePath = fullPath,
                        IsDefault = isDefault
                    });
                }
                else
                {
                    logOperate.LogWarn($"声音文件不存在: {fullPath}");
                }

            }
        }
        /// <summary>
        /// 导入声音
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // 检查文件数量限制
            if (AudioFiles.Count >= 20)
            {
                // The limit counts listed entries, not the files present in ConfigSounds.
                MessageBox.Show("最多只能添加20个声音文件");
                return;
            }

            var openFileDialog = new OpenFileDialog
            {
                Filter = "WAV 声音文件 (*.wav)|*.wav",
                Multiselect = false
            };

            // ShowDialog returns bool?, and only an explicit true, meaning a file was picked,
            // proceeds.
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    string fileName = Path.GetFileName(openFileDialog.FileName);
                    // Only the file name is kept, so the import lands directly in ConfigSounds and
                    // the copy overwrites a same-named file there.
                    string destPath = Path.Combine("ConfigSounds", fileName);

                    // 复制文件
                    File.Copy(openFileDialog.FileName, destPath, true);
                    // 二次验证文件大小
                    if (new FileInfo(destPath).Length / (1024 * 1024) > 5)
                    {
                        // Integer division counts whole megabytes, so removal starts at 6 MiB:
                        // 6,291,456 bytes gives 6 and is deleted, while 5,800,000 bytes gives 5
                        // and is kept.
                        File.Delete(destPath);
                        MessageBox.Show("文件大小超过5MB限制");
                        return;
                    }

                    // 刷新文件列表
                    LoadAudioFiles();

                    // 选中新添加的文件
                    var newAudio = AudioFiles.FirstOrDefault(a => Path.GetFileName(a.FilePath) == fileName);
                    // The new file is found only if a repository entry resolves to a path with
                    // this file name; otherwise the selection is left unchanged.
                    if (newAudio != null)
                    {
                        SelectedAudio = newAudio;
                        // Setting the ListBox as well keeps the visible highlight and
                        // SelectedAudio on the same item.
                        lstAudioFiles.SelectedItem = newAudio;
                        lstAudioFiles.ScrollIntoView(newAudio);
                    }
                }
                catch (Exception ex)
                {
                    logOperate.LogError($"导入声音失败: {ex.Message}");
                    MessageBox.Show("导入声音失败: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// 删除选择的声音文件
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedAudio == null) return;

            // Default entries are refused here as well as through CanDelete.
            if (SelectedAudio.IsDefault)
            {
                MessageBox.Show("不能删除默认声音文件！");
                return;
            }

            try
            {

                // 删除物理文件
                string fileName = Path.GetFileName(SelectedAudio.FilePath);
                // The file removed is ConfigSounds plus the selected file's name, wherever the
                // listed path points: a listed D:\x\a.wav removes ConfigSounds\a.wav if present.
                string filePath = Path.Combine("ConfigSounds", fileName);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // 更新内存集合
                AudioFiles.Remove(SelectedAudio);
                // Only the in-memory list changes; the repository entry is kept, so the next
                // LoadAudioFiles lists it again if its file still resolves.
                SelectedAudio = null;
            }
            catch (Exception ex)
            {
                logOperate.LogError($"删除文件失败: {ex.Message}");
                MessageBox.Show("删除文件失败: " + ex.Message);
            }

        }
        /// <summary>
        /// 声音测试
        /// </summary>
        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            // Stops any current sound first so repeated tests do not overlap.
            HXSound.StopSound();
            if (SelectedAudio != null)
            {
                HXSound.PlaySound(SelectedAudio.FilePath);
            }
        }
        /// <summary>
        /// 停止测试声音
        /// </summary>
        private void btnStopTest_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedAudio != null)
            {
                HXSound.StopSound();
            }
        }
        /// <summary>
        /// 切换了选中项，改了切换所选择的索引
        /// </summary>
        private void lstAudioFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null SelectedItem leaves SelectedAudio as it was.
            if (lstAudioFiles.SelectedItem != null)
            {
                SelectedAudio = (AudioFileInfo)lstAudioFiles.SelectedItem;
            }
        }
        /// <summary>
        /// 保存操作
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedAudio == null)
            {
                MessageBox.Show("请选择提示音");
                return;
            }
            SaveConfiguration();
            // DialogResult can only be set on a window opened with ShowDialog, and setting it ends
            // the modal loop; Close then runs as well.
            DialogResult = true;
            Close();

        }
        /// <summary>
        /// 关闭操作
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        /// <summary>
        /// 保存是否开启报警声音以及选择的声音文件
        /// </summary>
        private void SaveConfiguration()
        {
            if (SelectedAudio == null)
            {
                logOperate.LogWarn("未选择任何声音");
                return;
            }

            // "1" and "0" match the check in LoadConfiguration, and the flag comes from the
            // checkbox rather than IsEnableSound.
            try
            {
                // 保存到配置
                sqliteDbOperate.WriteUserProfile("系统设置", "开启报警声音", chkEnableSound.IsChecked.GetValueOrDefault() ? "1" : "0");
                sqliteDbOperate.WriteUserProfile("系统设置", "报警声音", SelectedAudio.FilePath);
            }
            catch (Exception ex)
            {
                // The failure is reported, but btnOk_Click still sets DialogResult to true and
                // closes.
                logOperate.LogError("保存配置时出错: " + ex.Message);
                MessageBox.Show("保存配置失败: " + ex.Message);
            }
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 通知属性已变更
        /// </summary>
        /// <param name="propertyName">变更的属性名称</param>

        protected void OnPropertyChanged(string propertyName)
        {
            // Raised through the private delegate behind the explicit event accessors; with no
            // subscribers nothing happens.
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private PropertyChangedEventHandler propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                propertyChanged += value;
            }
            remove
            {
                propertyChanged -= value;
            }
        }

        #endregion
    }

}
