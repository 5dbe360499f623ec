/*
 * Brings downloadable content up to date at launch by stepping through twelve numbered slots.
 * Slots 0 to 2 only mark themselves done, and slots 3 to 11 each check one file: sets, questions,
 * an encyclopedia for a language, texts or dialogs. StartLoadText waits until the internet state
 * is known, then StartLoad restarts itself every 0.15 s. On each pass it starts a slot only after
 * the previous slot's CompleteUpdate flag is set, so the checks run one after another through the
 * shared ServerApi. Each check compares the server version with the build version and a version
 * stored in PlayerPrefs, then deletes, downloads or leaves the local copy. When the last slot
 * finishes, launchScreen.textsLoaded is set.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LoadTextsFromApi : MonoBehaviour
{
     
    public int buildVersion; // это версия продукта
    public string GameId = "wediscoverwildlifeforestquest"; // id игры, эти данные для ответов сервера

    /// <summary>
    /// CompleteUpdate[n] is set when slot n has finished, and tempCompleteUpdate[n] when it has
    /// been started, so repeated StartLoad passes never launch a slot twice. Both arrays need at
    /// least twelve entries because StartLoad reads index 11.
    /// </summary>
    [SerializeField]
    public bool[] CompleteUpdate = new bool[12];
    private bool[] tempCompleteUpdate = new bool[12];
    private int countComplete;
    private bool textsProgressLoaded;

    ServerApi ServApi; // объект для запросов к серверу
    CheckQuestionVersion CQV; // объект типа CheckQuestionVersion для ответа
    CheckQuestionVersion GetCQV; // объект типа CheckQuestionVersion для ответа
    CheckFileVersionAnswer CFVquestion; // объект типа CheckFileVersionAnswer для ответа
    CheckFileVersionAnswer CFVsets; // объект типа CheckFileVersionAnswer для ответа
    CheckFileVersionAnswer CFVdialogs;
    CheckFileVersionAnswer CFVbonuses;
    CheckFileVersionAnswer CFVchances;
    CheckFileVersionAnswer CFVtext; // объект типа CheckFileVersionAnswer для ответа
    CheckFileVersionAnswer CFVenciclopedRU; // объект типа CheckFileVersionAnswer для ответа
    CheckFileVersionAnswer CFVenciclopedEN;
    CheckFileVersionAnswer CFVenciclopedDE;
    CheckFileVersionAnswer CFVenciclopedSV;
    CheckFileVersionAnswer CFVenciclopedBY;
    
    private LaunchScreen launchScreen;

    /// <summary>
    /// StartLoad uses these by index: 0 en, 1 ru, 2 sv, 3 de, 4 by. Reordering changes which
    /// encyclopedia each slot fetches.
    /// </summary>
    string[] Lang = { "en", "ru", "sv", "de", "by" };

    private List<string> hashList = new List<string>();
    private string authUser;

    void Awake()
    {
        ServApi = GetComponent<ServerApi>();   
        launchScreen = GetComponent<LaunchScreen>();

        StartCoroutine(GetAuthHash());
    }

    IEnumerator GetAuthHash() {
        // Yielding once moves the read to the next frame, after the Awake calls of the loaded
        // scene have run.
        yield return null;

        authUser = SqliteManager.instance.GetAuthHash();
        Debug.Log("testAuth:" + authUser);
    }

    /// <summary>
    /// Runs one slot. It asks ServerApi for the file's version and waits for the answer, then
    /// deletes, downloads or keeps the local copy. Every path that doesn't throw marks the slot
    /// complete at the end.
    /// </summary>
    IEnumerator CheckVesrionAndDownload(string fileName, string lang = "en", int number = 0)
    {
        CheckFileVersionAnswer fileVersion = null;

        ServApi.CheckDefaultFile(GameId, fileName, lang);
        yield return new WaitForSeconds(0.15f);
        while (ServApi.statusRequest != Enums.IsRequest.none) yield return null;
        // statusRequest returns to none after the answer is stored or after ServerApi's 10 s
        // timeout. On timeout this value is null and the file is handled as absent from the
        // server.
        fileVersion = ServApi.finalCheckFileVersionAnswer;
        ServApi.ClearAnswers();

        // The localized name serves both as the .txt file name under persistentDataPath and as the
        // PlayerPrefs key that holds the downloaded version.
        string locFileName = StaticMethods.LocalizedFileName(fileName, lang);

        string pathFile = Application.persistentDataPath + "/" + locFileName + ".txt";

        // Example with buildVersion 5. Server version 5 deletes the local file and its stored
        // version, and the build's copy is used. Server version 7 with a stored version of 6
        // downloads. A file never downloaded counts as version 5 through the PlayerPrefs default.
        if (fileVersion != null)
        { // Если этот файл есть на сервере
            // A version string that isn't an integer makes int.Parse throw, which ends this
            // coroutine before the slot is marked complete, so StartLoad keeps waiting for it.
            if (buildVersion >= int.Parse(fileVersion.version) )
            { // Если версия сборки больше, чем текущая версия файла на сервере
                if (File.Exists(pathFile) ) {
                    File.Delete(pathFile);
                }
                PlayerPrefs.DeleteKey(locFileName);
            }
            else if (PlayerPrefs.GetInt(locFileName, buildVersion) < int.Parse(fileVersion.version))
            { // Если версия на устройстве меньше, чем на сервере, то скачиваем
                // The download uses the same wait as the check: it polls until statusRequest is
                // none, and a timeout leaves res null.
                Debug.Log(fileVersion.file_hash + ":" + fileVersion.version);
                string res = null;

                ServApi.DownloadDefaultFile(fileVersion.file_hash);
                yield return new WaitForSeconds(0.15f);

                while (ServApi.statusRequest != Enums.IsRequest.none) yield return null;
                     res = ServApi.finalResult;
                ServApi.ClearAnswers();

                // An empty or missing response leaves the stored version unchanged, so the file is
                // checked again next time.
                if (!string.IsNullOrEmpty(res))
                {
                    // Sets and questions go into the database through SqliteManager. Every other
                    // file is written to persistentDataPath as Base64-encoded text, overwriting
                    // any earlier copy.
                    if (fileName != "question" && fileName != "sets")
                    {
                        File.WriteAllText(
                            pathFile, 
                            Helper.Base64Encode(res)
                        );
                    }
                    else if (fileName == "sets")
                    {
                        SqliteManager.instance.UpdateAndParseDefaultSets(res);
                    }
                    else if (fileName == "question")
                    {
                        SqliteManager.instance.UpdateAndParseDefaultQuestion(res);
                    }

                    // The version is stored only after the content was written or parsed. If
                    // either step throws, the old version stays and the file is fetched again on a
                    // later launch.
                    PlayerPrefs.SetInt(StaticMethods.LocalizedFileName(fileName, lang), int.Parse(fileVersion.version) );
                }        
            }
        } else {
            // With no server answer, the local file is removed only when the stored version does
            // not exceed the build. Example with buildVersion 5: a stored 7 keeps the file, while
            // a missing key compares 5 with 5 and deletes it.
            if (buildVersion >= PlayerPrefs.GetInt(StaticMethods.LocalizedFileName(fileName, lang), buildVersion) && File.Exists(pathFile) )
            {
                File.Delete(pathFile);   
            }
        }
    
        // Reached after an empty download or a missing server answer too, so the chain in
        // StartLoad moves on to the next slot.
        CompleteUpdate[number] = true;

        print("::Complete" + number);
    }


    //*******************************************STARTTEXTS BLOCK ***************************

    public void StartLoadText()
    {
        // Public entry point; waiting for a known internet state is handled in StartPreLoad.
        StartCoroutine(StartPreLoad());
    }
    
    IEnumerator StartPreLoad() {
        
        // Offline or disabled still sets textsLoaded so launch continues with the built-in content.
        // Any other state is re-checked every 0.1 s.
        if (StateManager.instance.isInternet == Enums.IsInternet.online) {
            Debug.Log("Start Load file");
            StartCoroutine(StartLoad());
        } else if (StateManager.instance.isInternet == Enums.IsInternet.offline || StateManager.instance.isInternet == Enums.IsInternet.disable) {
            Debug.Log("Low speed internet, not start load");
            launchScreen.textsLoaded = true;
        } else {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(StartPreLoad());
        }
    }
    
    IEnumerator StartLoad() {
        // Each pass starts only slots whose previous flag is set and which have not been started
        // yet. Checks set their flag only when they end, so after slot 3 normally at most one new
        // check starts per pass.
        countComplete = 0;

        // On a first run, every slot is marked done here, so no check starts and this same pass
        // reaches the end, where slot 11 is already true.
        if (!CompleteUpdate[ 0 ] && !tempCompleteUpdate[ 0 ])
        {
            Debug.Log("::" + 0);
            CompleteUpdate[ 0 ] = true;
            tempCompleteUpdate[0] = true;

            if (StateManager.instance.isFirstRun)
            {
                for (int i = 0; i < CompleteUpdate.Length; i++)
                {
                    CompleteUpdate[i] = true;
                }
            }
        }

        // Slots 1 and 2 only mark themselves done, so on a later run the first pass marks 0, 1 and
        // 2 and starts the sets check as slot 3. Slot 4 then waits until that check sets
        // CompleteUpdate[3].
        if (!StateManager.instance.isFirstRun)
        {
            int tempNumber = 1;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                tempCompleteUpdate[tempNumber] = true;
                CompleteUpdate[tempNumber] = true;
            }

            tempNumber = 2;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                tempCompleteUpdate[tempNumber] = true;
                CompleteUpdate[tempNumber] = true;
            }

            tempNumber = 3;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                
                // Sets come before questions in the chain, so SqliteManager parses sets before
                // questions. Both use Lang[0].
                StartCoroutine(CheckVesrionAndDownload("sets", Lang[0], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }

            tempNumber = 4;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                StartCoroutine(CheckVesrionAndDownload("question", Lang[0], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }

            tempNumber = 5;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                // Slots 5 to 8 fetch the encyclopedia for Lang[0] to Lang[3]. Texts and dialogs
                // follow in slots 9 and 10, and the by encyclopedia comes last in slot 11.
                StartCoroutine(CheckVesrionAndDownload("Enciclopedia", Lang[0], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }
            
            tempNumber = 6;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber]) {
                StartCoroutine(CheckVesrionAndDownload("Enciclopedia", Lang[1], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }

            tempNumber = 7;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                StartCoroutine(CheckVesrionAndDownload("Enciclopedia", Lang[2], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }
            
            tempNumber = 8;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                StartCoroutine(CheckVesrionAndDownload("Enciclopedia", Lang[3], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }
            
            tempNumber = 9;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                StartCoroutine(CheckVesrionAndDownload("Texts", Lang[0], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }

            tempNumber = 10;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                StartCoroutine(CheckVesrionAndDownload("Dialogs", Lang[0], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }

            tempNumber = 11;
            if (CompleteUpdate[tempNumber - 1] && !tempCompleteUpdate[tempNumber])
            {
                StartCoroutine(CheckVesrionAndDownload("Enciclopedia", Lang[4], tempNumber));
                tempCompleteUpdate[tempNumber] = true;
                Debug.Log("::" + tempNumber);
            }
        }
        //Проверка всех текстов, вопросов и энциклопедий - конец

        if (CompleteUpdate[11]) {
            StateManager.instance.isFirstRun = true;
            launchScreen.textsLoaded = true;
        } else {
            // Otherwise it checks again after 0.15 s by starting a fresh StartLoad coroutine, and
            // keeps doing so until slot 11 is done.
            yield return new WaitForSeconds(0.15f);
            StartCoroutine(StartLoad());
        }
    }
}
