/*
 * Holds localized strings for one text table and resolves keys to the text of the current
 * language. Data arrives either as a CSV or as a single-language table. In the CSV, the first
 * column is the key and every other column is a language; it is kept in mDictionary as one array
 * per key, indexed by language. The single-language table is kept in mOldDictionary. Loading is
 * lazy: the dictionary, knownLanguages, Get and Exists members start LoadDictionary on first use,
 * which reads the file and tries CSV first. Selecting a language records its column, saves it
 * under the PlayerPrefs key "Language", and notifies onLocalize, the NGUI roots and the event
 * manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SLua;

namespace GameFrameWork
{
    public class XLocalization
    {
        /// <summary>
        /// Returns raw bytes for a path. When set, it replaces AssetManager in LoadDictionary, and
        /// on the single-language path it is called with the language name instead of the file
        /// path.
        /// </summary>
        public delegate byte[] LoadFunction(string path);
        public delegate void OnLocalizeNotification();

        /// <summary>
        /// Passed unchanged to loadFunction; on the AssetManager path, backslashes are first turned
        /// into forward slashes.
        /// </summary>
        public string filePathName;
        public LoadFunction loadFunction;
        /// <summary>
        /// Raised after a language is selected or set, and after a CSV load that is not itself a
        /// merge. LoadCSV detaches it while it runs, so a handler that loads more CSV merges
        /// instead of notifying again.
        /// </summary>
        public OnLocalizeNotification onLocalize;
        /// <summary>
        /// Becomes true once a load has been attempted, even if no bytes came back, so the lazy
        /// getters read the file only once. Merging through LoadCSV(bytes, true) also needs it
        /// true, together with known languages and a non-empty current language; otherwise the
        /// table is replaced.
        /// </summary>
        public bool localizationHasBeenSet;

        string[] mLanguages;
        string mLanguage;
        /// <summary>
        /// True only while onLocalize runs from LoadCSV; any LoadCSV call made during that time
        /// merges into the known languages.
        /// </summary>
        bool mMerging = false;
        /// <summary>
        /// Column of the current language in every mDictionary array; -1 means unresolved, and Get
        /// then searches mLanguages or falls back to column 0.
        /// </summary>
        int mLanguageIndex = -1;
        /// <summary>
        /// Single-language table from the dictionary format or from Set(key, value). Get reads it
        /// after mDictionary misses, and SelectLanguage empties it when a CSV language is chosen.
        /// </summary>
        Dictionary<string, string> mOldDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Key to one string per language, in the order of mLanguages.
        /// </summary>
        Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();

        public XLocalization(string _filePathName)
        {
            this.filePathName = _filePathName;
        }
        /// <summary>
        /// 语言选项
        /// </summary>
        public Dictionary<string, string[]> dictionary
        {
            get
            {
                if (!localizationHasBeenSet)
                {
                    LoadDictionary(PlayerPrefs.GetString("Language", "English"));
                }
                return mDictionary;
            }
            set
            {
                // Assigning a non-null table counts as loaded, so the getters return it without
                // reading the file.
                localizationHasBeenSet = (value != null);
                mDictionary = value;
            }
        }

        /// <summary>
        /// 全部语言
        /// </summary>
        public string[] knownLanguages
        {
            get
            {
                if (!localizationHasBeenSet)
                {
                    LoadDictionary(PlayerPrefs.GetString("Language", "English"));
                }
                return mLanguages;
            }
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        public string language
        {
            get
            {
                // An empty current language is restored from PlayerPrefs, then loaded and selected
                // on first read.
                if (string.IsNullOrEmpty(mLanguage))
                {
                    mLanguage = PlayerPrefs.GetString("Language", "English");
                    LoadAndSelect(mLanguage);
                }
                return mLanguage;
            }
            set
            {
                // Only a real change reloads and selects, so assigning the current value raises no
                // notifications.
                if (mLanguage != value)
                {
                    mLanguage = value;
                    LoadAndSelect(value);
                }
            }
        }

        /// <summary>
        /// 获取并加载语言
        /// </summary>
        bool LoadDictionary(string value)
        {

            // The file is read only on the first call. Later calls leave bytes null, so LoadCSV
            // fails and control goes straight to the single-language path.
            byte[] bytes = null;
            //如果还没有设置读取
            if (!localizationHasBeenSet)
            {
                if (loadFunction == null)
                {
                    //从资源文件里载入
                    filePathName = filePathName.Replace(@"\", @"/");
                    bytes = AssetManager.LoadTextFileByteSync(filePathName);
                }
                else
                {
                    //从文件载入
                    bytes = loadFunction(filePathName);
                }
                // Set even when nothing was read, so a missing file is not requested again by the
                // lazy getters.
                localizationHasBeenSet = true;
            }

            // If the language wasn't found, go hunting for it
            if (LoadCSV(bytes, false)) return true;

            // If the localization file is empty, try to figure out what language to use
            if (string.IsNullOrEmpty(value))
            {
                // With no language requested, the current one is used; with neither, nothing more
                // can be loaded.
                value = mLanguage;
            }
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Load the selected language
            if (loadFunction == null)
            {
                filePathName = filePathName.Replace(@"\", @"/");
                bytes = AssetManager.LoadTextFileByteSync(filePathName);
            }
            else
            {
                // Here loadFunction receives the language name rather than the file path. Without
                // it, the same file is read again; either way the bytes go through
                // ByteReader.ReadDictionary into the single-language table.
                bytes = loadFunction(value);
            }

            if (bytes != null)
            {
                Set(value, bytes);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 查询并选择语言
        /// </summary>
        bool LoadAndSelect(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // A CSV is loaded only while mDictionary is empty, and the language must then be
                // one of its columns to be selected.
                if (mDictionary.Count == 0 && !LoadDictionary(value))
                    return false;
                if (SelectLanguage(value))
                    return true;
            }

            // If this is an invalid language and we have old localizations, keep them and don't PlayerPrefs.SetString
            if (mOldDictionary.Count > 0) return true;

            // No localization data -- time to bail
            mOldDictionary.Clear();
            // Reached with no data in either table. Both are emptied, and the saved language is
            // dropped only when the requested name was empty.
            mDictionary.Clear();
            if (string.IsNullOrEmpty(value)) PlayerPrefs.DeleteKey("Language");
            return false;
        }

        //第二种从资源文件里取,如果当做老文件处理直接 Set代替
        public void Load(TextAsset asset)
        {
            // A TextAsset goes through the single-language path, with its asset name used as the
            // language name.
            ByteReader reader = new ByteReader(asset);
            Set(asset.name, reader.ReadDictionary());
        }

        //第三个从文件里取
        public void Set(string languageName, byte[] bytes)
        {
            ByteReader reader = new ByteReader(bytes);
            Set(languageName, reader.ReadDictionary());
        }

        /// <summary>
        /// 第一种从资源文件里取 (如果当做CSV处理直接 LoadCSV代替)
        /// </summary>
        public bool LoadCSV(TextAsset asset, bool merge = false) { return LoadCSV(asset.bytes, asset, merge); }

        /// <summary>
        ///CSV table from memory(从内存中CSV表)
        /// </summary>
        public bool LoadCSV(byte[] bytes, bool merge = false)
        {
            return LoadCSV(bytes, null, merge);
        }

        /// <summary>
        /// Exact, case-sensitive match; the merge branch of LoadCSV uses it to find which columns
        /// to append.
        /// </summary>
        bool HasLanguage(string languageName)
        {
            for (int i = 0, imax = mLanguages.Length; i < imax; ++i)
            {
                if (mLanguages[i] == languageName) return true;
            }
            return false;
        }

        bool LoadCSV(byte[] bytes, TextAsset asset, bool merge = false)
        {
            // Null bytes, as on repeat calls from LoadDictionary, report failure so the caller
            // falls back to the single-language path.
            if (bytes == null) return false;

            ByteReader reader = new ByteReader(bytes);
            BetterList<string> header = reader.ReadCSV();
            // A key column and at least one language column are required. The key column's header
            // is then dropped, so header holds only language names.
            if (header.size < 2) return false;
            header.RemoveAt(0);
            string[] newLanguages = null;

            // Without a current language the load counts as first-time, which forces the replacing
            // branch below.
            if (string.IsNullOrEmpty(mLanguage))
                localizationHasBeenSet = false;
            // The whole table is replaced unless this is an explicit or callback-driven merge into
            // already known languages.
            if (!localizationHasBeenSet || (!merge && !mMerging) || mLanguages == null || mLanguages.Length == 0)
            {
                mDictionary.Clear();
                mLanguages = new string[header.size];

                if (!localizationHasBeenSet)
                {
                    // The saved language wins; otherwise the first language column becomes
                    // current.
                    mLanguage = PlayerPrefs.GetString("Language", header[0]);
                    localizationHasBeenSet = true;
                }
                for (int i = 0; i < header.size; ++i)
                {
                    mLanguages[i] = header[i];
                    if (mLanguages[i] == mLanguage)
                        mLanguageIndex = i;
                }
            }
            else
            {
                // On a merge, newLanguages keeps this file's column order, so ExtractStrings can
                // put each cell into its global column.
                newLanguages = new string[header.size];
                for (int i = 0; i < header.size; ++i)
                    newLanguages[i] = header[i];

                for (int i = 0; i < header.size; ++i)
                {
                    if (HasLanguage(header[i]))
                        continue;

                    // Each unknown language is appended as a new column, and every existing row
                    // grows to match, with the new cell copied from column 0. Example: languages
                    // [English, French] merged with a header [English, German] become [English,
                    // French, German]. A row [Hi, Salut] becomes [Hi, Salut, Hi] until the file's
                    // German cell overwrites it.
                    int newSize = mLanguages.Length + 1;
                    System.Array.Resize(ref mLanguages, newSize);
                    mLanguages[newSize - 1] = header[i];
                    Dictionary<string, string[]> newTable = new Dictionary<string, string[]> ();
                    foreach (KeyValuePair<string, string[]> pair in mDictionary)
                    {
                        string[] arr = pair.Value;
                        System.Array.Resize(ref arr, newSize);
                        arr[newSize - 1] = arr[0];
                        newTable.Add(pair.Key, arr);
                    }
                    mDictionary = newTable;
                }
            }

            // Maps each language name to its column. Names must be unique, since Dictionary.Add
            // throws on a repeat.
            Dictionary<string, int> indices = new Dictionary<string, int> ();
            for (int i = 0; i < mLanguages.Length; ++i)
                indices.Add(mLanguages[i], i);

            for (; ; )
            {
                BetterList<string> vals = reader.ReadCSV();
                // Reading stops at the end of data or at an empty row; rows with an empty key cell
                // are skipped.
                if (vals == null || vals.size == 0) break;
                if (string.IsNullOrEmpty(vals[0])) continue;
                AddCSV(vals, newLanguages, indices);
            }

            // onLocalize is detached and mMerging raised during the callback. Handlers that load
            // further CSV data therefore merge into this table and do not start the callback
            // again.
            if (!mMerging && onLocalize != null)
            {
                mMerging = true;
                OnLocalizeNotification onlc = onLocalize;
                onLocalize = null;
                onlc();
                onLocalize = onlc;
                mMerging = false;
            }
            return true;
        }
        /// <summary>
        /// Add the specified CSV values to the table.
        /// </summary>

        void AddCSV(BetterList<string> newValues, string[] newLanguages, Dictionary<string, int> languageIndices)
        {
            if (newValues.size < 2) return;
            string key = newValues[0];
            if (string.IsNullOrEmpty(key)) return;
            string[] values = ExtractStrings(newValues, newLanguages, languageIndices);

            // A repeated key overwrites the earlier row; the warning is logged only for plain
            // loads, not merges.
            if (mDictionary.ContainsKey(key))
            {
                mDictionary[key] = values;
                if (newLanguages == null)
                {
                    LogManager.instance.LogWarning("Localization key '" + key + "' is already present");
                }
            }
            else
            {
                try
                {
                    mDictionary.Add(key, values);
                }
                catch (System.Exception ex)
                {
                    LogManager.instance.LogError("Unable to add '" + key + "' to the Localization dictionary.\n" + ex.Message);
                }
            }
        }
        /// <summary>
        /// Insert the new values into the localization table, doing so in the correct order.
        /// </summary>

        string[] ExtractStrings(BetterList<string> added, string[] newLanguages, Dictionary<string, int> languageIndices)
        {
            // On a plain load, cells after the key fill columns in order; extra cells are dropped
            // and missing ones stay null. Example: with three languages, a five-cell row copies
            // cells 1 to 3 (imax = min(5, 4) = 4). A two-cell row fills only column 0.
            if (newLanguages == null)
            {
                string[] vals = new string[mLanguages.Length];

                for (int i = 1, imax = Mathf.Min(added.size, vals.Length + 1); i < imax; ++i)
                {
                    vals[i - 1] = added[i];
                }
                return vals;
            }
            else
            {
                string key = added[0];
                string[] vals;
                // On a merge, the key's existing array is updated in place, so columns absent from
                // this file keep their values; a new key starts with every column null.
                if (!mDictionary.TryGetValue (key, out vals))
                {
                    vals = new string[mLanguages.Length];
                }
                
                for (int i = 0, imax = newLanguages.Length; i < imax; ++i)
                {
                    string language = newLanguages[i];
                    int index = languageIndices[language];
                    vals[index] = added[i + 1];
                }
                return vals;
            }
        }

        bool SelectLanguage(string language)
        {
            // The index is cleared first, so a failed selection leaves it at -1 and Get resolves
            // it again later.
            mLanguageIndex = -1;
            if (mDictionary.Count == 0) return false;

            for (int i = 0, imax = mLanguages.Length; i < imax; ++i)
            {
                if (mLanguages[i] == language)
                {
                    // Choosing a CSV language drops the single-language table, so Get no longer
                    // falls back to it.
                    mOldDictionary.Clear();
                    mLanguageIndex = i;
                    mLanguage = language;
                    PlayerPrefs.SetString("Language", mLanguage);
                    if (onLocalize != null)
                    {
                        onLocalize();
                    }
                    UIRoot.Broadcast("OnLocalize");
                    EventManager.instance.SendEvent("CHANGE_LANGUAGE", null);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Manually set the language and dictionary values.
        /// </summary>
        public void Set (string languageName, Dictionary<string, string> dictionary)
        {
            // Switches to single-language mode. The given dictionary becomes mOldDictionary,
            // mLanguages lists only this name, and the index is reset. mDictionary is left as it
            // is.
            mLanguage = languageName;
            PlayerPrefs.SetString("Language", mLanguage);
            mOldDictionary = dictionary;
            localizationHasBeenSet = true;
            mLanguageIndex = -1;
            mLanguages = new string[] { languageName };

            if (onLocalize != null)
            {
                onLocalize();
            }
            UIRoot.Broadcast("OnLocalize");
            EventManager.instance.SendEvent("CHANGE_LANGUAGE", null);
        }

        /// <summary>
        /// Manually set the value for a specific key.
        /// </summary>
        public void Set(string key, string value)
        {
            // Adds or overwrites one entry in the single-language table.
            if (mOldDictionary.ContainsKey(key))
            {
                mOldDictionary[key] = value;
            }
            else
            {
                mOldDictionary.Add(key, value);
            }
        }

        /// <summary>
        /// Retrieve a localized value for the specified key (if possible).
        /// </summary>
        public string Get(string key)
        {
            // If we somehow don't have a loaded localization, do so now
            if (!localizationHasBeenSet)
            {
                LoadDictionary(PlayerPrefs.GetString("Language", "English"));
            }

            // No languages even after loading means neither CSV nor single-language data arrived,
            // and callers get null rather than the key.
            if (mLanguages == null)
            {
                LogManager.instance.LogInfo("No localization data present (key："+key+")");

                return null;
            }

            // Lagacy support
            var languageName = language;

            // If a language index has not been set, figure it out
            if (mLanguageIndex == -1)
            {
                // Find the required language
                for (int i = 0; i < mLanguages.Length; ++i)
                {
                    // Resolved once and kept until SelectLanguage or Set resets it; reading
                    // language above may itself load and select.
                    if (mLanguages[i] == languageName)
                    {
                        mLanguageIndex = i;
                        break;
                    }
                }
            }

            // No language available -- use the first one.
            if (mLanguageIndex == -1)
            {
                // For an unknown language, column 0 becomes current and is stored as mLanguage, so
                // later calls skip the search.
                mLanguageIndex = 0;
                mLanguage = mLanguages[0];
                LogManager.instance.LogWarning("Language not found: " + languageName);
            }

            string text;
            string[] vals;
            // The key with the suffix " Mobile" takes priority in both tables. Example:
            // Get("Tips") returns the "Tips Mobile" cell when that key exists, even if the cell is
            // empty for this language.
            var mobileKey = key + " Mobile";
            if (mLanguageIndex != -1 && mDictionary.TryGetValue(mobileKey, out vals))
            {
                if (mLanguageIndex < vals.Length) return vals[mLanguageIndex];
            }
            if (mOldDictionary.TryGetValue(mobileKey, out text))
            {
                return text;
            }
            
            if (mLanguageIndex != -1 && mDictionary.TryGetValue(key, out vals))
            {
                if (mLanguageIndex < vals.Length)
                {
                    var text2 = vals[mLanguageIndex];
                    if (string.IsNullOrEmpty(text2))
                    {
                        // Try falling back on language zero
                        text2 = vals[0];
                    }
                    return text2;
                }
                // For some reason there are fewer strings available than there should be. Fallback on language zero
                return vals[0];
            }
           

            // Check the old dictionary if nothing was found in the new one
            if (mOldDictionary.TryGetValue(key, out text))
            {
                return text;
            }

            // If a value doesn't seem to be present, return the key instead
            return key;
        }
        /// <summary>
        /// Retrieve the specified localization and format it by replacing placeholders with the provided parameters.
        /// </summary>
        public string Format(string key, params object[] parameters)
        {
            // If Get returns null because nothing loaded, string.Format throws
            // ArgumentNullException; a missing key is formatted as the key itself.
            return string.Format(Get(key), parameters);
        }

        /// <summary>
        /// Localization is now always active.
        /// </summary>
        [Obsolete("Localization is now always active. You no longer need to check this property.")]
        public bool isActive { get { return true; } }

        /// <summary>
        /// This function is no longer necessary.
        /// </summary>
        [Obsolete("Use Localization.Get instead")]
        public string Localize(string key) { return Get(key); }

        /// <summary>
        /// Determine whether a specified key is present.
        /// </summary>
        public bool Exists(string key)
        {
            // If we somehow don't have a loaded localization, do so now
            if (!localizationHasBeenSet)
            {
                // Loading here goes through the language setter, which loads and selects only when
                // the saved language differs from mLanguage.
                language = PlayerPrefs.GetString("Language", "English");
            }

            // Same order as Get: the Mobile variant first, then the plain key, in either table.
            var mobileKey = key + " Mobile";
            if (mDictionary.ContainsKey(mobileKey)) return true;
            if (mOldDictionary.ContainsKey(mobileKey)) return true;
            return mDictionary.ContainsKey(key) || mOldDictionary.ContainsKey(key);
        }
    } //XLocalization
}
