using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelmeLor.Common.Helper;

namespace BelmeLor.DICOM.RT.Anonymizer;

public class AnonymizeSetting {
    private static readonly string CURRENT_VERSION = "1";

    public static string CurrentVersion => CURRENT_VERSION;

    public AnonymizeSetting() {
    }

    public AnonymizeSetting(AnonymizeSetting src) {
        Items = src.Items.Select(E => new AnonymizeItem(E)).ToList();
        RemoveAllPrivateTags = src.RemoveAllPrivateTags;
    }

    public static Task<AnonymizeSetting> LoadAsync(string jsonPath) => Task.Run(() => Load(jsonPath));

    public static AnonymizeSetting Load(string jsonPath) {
        try {
            if (File.Exists(jsonPath) == false) {
                return CreateDefaultSetting();
            }

            var (version, _, _) = JsonHelper.LoadHeader(jsonPath); //header情報を取得
            if (version != CURRENT_VERSION) {
                return CreateDefaultSetting(); //バージョンが違う場合　＝＞　バージョン違いのファイル　＝＞　デフォルトの設定ファイルを返す 
            }

            return JsonHelper.LoadWithHeader<AnonymizeSetting>(jsonPath).body;
        }
        catch (Exception) {
            return CreateDefaultSetting();
        }
    }


    public static AnonymizeSetting CreateDefaultSetting() => new() {
        RemoveAllPrivateTags = true,
        Items = AnonymizeItem.EnumDefault().ToList()
    };


    /// <summary>
    ///     DICOMタグと、匿名化する内容（置換 or 削除）のリスト
    /// </summary>
    public List<AnonymizeItem> Items { get; set; }

    /// <summary>
    ///     プライベートタグを削除する
    /// </summary>
    public bool RemoveAllPrivateTags { get; set; }

    public IEnumerable<AnonymizeItem> EnumActiveAnonymizeItem() => Items?
        .Where(E => E.IsTarget);

    public AnonymizeItem Find(ushort group, ushort element) => EnumActiveAnonymizeItem()
        .FirstOrDefault(E => E.Group == group && E.Element == element);


    public Task SaveAsync(string path) => Task.Run(() => Save(path));

    public void Save(string path) {
        JsonHelper.Save(path, CURRENT_VERSION, body: this);
    }
}
