/*
 * Shows the results screen after a song and runs it as a small state machine driven by the integer
 * array. Start fills the song, difficulty and level graphics from
 * playerData.songs[playerData.tempSerial] and hides the rank sprites. On each Update, showScore
 * counts the on-screen numbers up from zero, and array moves through stages 0 to 5, one counter
 * per stage. Stage 6 shows the final values, rank, percentage and any equipment reward. A click at
 * stage 6 moves on to the item-box flight at stage 7, or straight to stage 8. Stage 8 saves once,
 * fades everything out, clears the static Score values and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BillingManager : MonoBehaviour {
    public GameObject fadeOutGameObjectLeader;
    public GameObject fadeOutCanvasLeader;
    /// <summary>
    /// One random delay per fading element. Entries 0–11 belong to the sprite children of
    /// fadeOutGameObjectLeader, and entries 12–18 belong to the seven canvas children of
    /// fadeOutCanvasLeader.
    /// </summary>
    float[] fadeOutStartTime;
    public GameObject[] others;
    public Sprite[] billingBacks;

    public Sprite[] diffs;
    public SpriteRenderer diff;

    public Sprite[] diffSerials;
    public SpriteRenderer diffSerial;
    public SpriteRenderer diffSerialTenth;

    //來源於其他腳本的評價
    public Sprite[] ranks;
    public SpriteRenderer rank;
    public GameObject[] rankParticles;

    //來源於其他腳本的分數
    //0完美 1優良 2好 3壞 4連擊 5分數 6百分比
    public GameObject[] texts;
    /// <summary>
    /// Indexed the same way as texts. tempScore holds the value currently displayed and starts at
    /// zero, so every counter counts up from 0.
    /// </summary>
    Text[] grades = new Text[7];
    int[] tempScore = new int[7];

    //for動畫執行中的陣列
    public int array;
    /// <summary>
    /// timeCnt collects frame time so showScore steps once per 0.04 s. fadeoutTimer measures time
    /// spent in stage 8. fadeOutSPD is the alpha and distance change per second used by the fade.
    /// </summary>
    float timeCnt = 0;
    float fadeoutTimer = 0;
    float fadeOutSPD = 6;

    /// <summary>
    /// 稱號緊跟在s之後出現
    /// </summary>
    public SpriteRenderer clearSeal;

    /// <summary>
    /// 新記錄
    /// </summary>
    public SpriteRenderer newRecord;

    /// <summary>
    /// 達成條件
    /// </summary>
    public SpriteRenderer achievementPic;
    public Sprite[] achievementPics;

    /// <summary>
    /// 顯示歌曲名
    /// </summary>
    public SpriteRenderer songName;
    public Sprite[] songNames;

    /// <summary>
    /// 顯示歌曲圖
    /// </summary>
    public SpriteRenderer songPic;
    public Sprite[] songPics;

    /// <summary>
    /// 若有得到裝備 則有值
    /// </summary>
    public int getItem;

    /// <summary>
    /// 讓裝備盒飛出來
    /// </summary>
    public GameObject itemBox;
    string[] itemMessages = new string[8];

    /// <summary>
    /// 為Image之用
    /// </summary>
    public UnityEngine.UI.Image tempItem;

    /// <summary>
    /// 為Text之用
    /// </summary>
    public UnityEngine.UI.Text tempMessage;

    /// <summary>
    /// 裝備盒中顯示 塞裝備盒Canvas中的下面類別要用Sprite
    /// </summary>
    public Sprite[] items;

    /// <summary>
    /// X軸位置決定 並且影響縮放值
    /// </summary>
    public float itemBoxPosX;

    /// <summary>
    /// [0]1000分 [1] 完美稱號 [2] 折現稱號
    /// </summary>
    public AudioClip[] SEs;
    /// <summary>
    /// checkRank runs on every showScore step while array is 6, so checkedRank keeps the rank sound
    /// to a single play. saved does the same job for the save at stage 8.
    /// </summary>
    bool checkedRank;
    float myVolume;
    float mySEVolume;
    bool saved;
    public QSongSelection myQSongSele;

    void Start () {
        myVolume = Vars.soundLevel;
        GetComponent<AudioSource>().volume = myVolume;

        #region 分數顯示
        mySEVolume = Vars.soundEffect;
        //將分數代入介面上の畫面
        for (int i = 0; i < 7; i++) {
            // Each label shows its starting tempScore value, which is 0.
            grades[i] = texts[i].GetComponent<Text>();
            grades[i].text = tempScore[i].ToString();
        }
        #endregion

        // 19 entries cover the 12 sprite children plus the 7 canvas children. Delays between 0 and
        // 0.25 s stagger when each one starts to drop.
        fadeOutStartTime = new float[19];
        for (int i = 0; i < 19; i++) {
            fadeOutStartTime[i] = Random.Range(0f, 0.25f);
        }
        #region 歌曲的難度圖示與等級

        Debug.Log("mDiff is " + playerData.songs[playerData.tempSerial].mDiff);
        // mDiff is used as a one-based index, so mDiff 1 picks diffs[0].
        diff.sprite = diffs[playerData.songs[playerData.tempSerial].mDiff - 1];

        // Level 10 is drawn by enabling the extra tenth sprite and using diffSerials[0] (10 − 10).
        // Any other level indexes diffSerials directly, e.g. level 7 uses diffSerials[7].
        if (playerData.songs[playerData.tempSerial].mLevel == 10) {
            diffSerialTenth.enabled = true;
            diffSerial.sprite = diffSerials[playerData.songs[playerData.tempSerial].mLevel - 10];
        } else {
            diffSerial.sprite = diffSerials[playerData.songs[playerData.tempSerial].mLevel];
        }
        #endregion
        // Four serials share one song, so the name and picture are indexed by tempSerial / 4. For
        // example, serial 9 uses entry 2.
        songName.sprite = songNames[playerData.tempSerial / 4];
        songPic.sprite = songPics[playerData.tempSerial / 4];

        #region 畫面表現開始前就先隱藏
        // These stay hidden until checkRank decides what to show at stage 6.
        rank.enabled = false;
        clearSeal.enabled = false;
        achievementPic.enabled = false;
        newRecord.enabled = false;
        #endregion
        // Difficulty 4 gets the second background sprite; every other difficulty gets the first.
        if (playerData.songs[playerData.tempSerial].mDiff == 4) {
            others[1].GetComponent<SpriteRenderer>().sprite = billingBacks[1];
        } else {
            others[1].GetComponent<SpriteRenderer>().sprite = billingBacks[0];
        }

        itemBoxSettings();
        GetComponent<AudioSource>().Play();
    }
	

	void Update () {
        //超過8時 回到song list
        if (array == 8) {
            // saveBillings and checkMaxSerial must run only once, while the fade below is repeated
            // every frame until it deactivates the object.
            if (!saved) {
                playerData.saveBillings();
                myQSongSele.checkMaxSerial();
                saved = true;
            }
            returnToSongList();
        }
        

        #region 確認分數刷新
        timeCnt += Time.deltaTime;
        showScore();
        #endregion

        #region 跳過分數刷新效果

        #region 連按兩下到超過6 = 顯示分數
        // Releasing the mouse during counting jumps straight to stage 6, where showScore writes
        // every final value in one step.
        if (Input.GetMouseButtonUp(0) && array < 6) {
            array = 6;
        }
        else {
            
        }
        
        #endregion

        //我全部的顯示都做完了
        if (array >= 6) {
            // This also runs at stages 7 and 8. Only its click handling applies there, because the
            // reward check needs array to equal 6.
            checkEquipmentInfo();
        }
        #endregion

        //无论get什么道具 裝備盒終於會飛到指定位置
        itemBoxMovement();
	}

    /// <summary>
    /// Runs every frame once array is 8. Each element drops and loses alpha at fadeOutSPD per
    /// second, so at 6 an alpha of 1 reaches 0 in about 0.17 s. Later steps are gated on
    /// fadeoutTimer.
    /// </summary>
    void returnToSongList() {
        fadeoutTimer += Time.deltaTime;
        
        for (int i = 0; i < 12; i++) {
            //等待one revers(fadeOutStartTime[i])
            if(fadeoutTimer > fadeOutStartTime[i]) {
                fadeOutGameObjectLeader.transform.GetChild(i).transform.position =
                new Vector3(
                    fadeOutGameObjectLeader.transform.GetChild(i).transform.position.x,
                    fadeOutGameObjectLeader.transform.GetChild(i).transform.position.y - (Time.deltaTime * fadeOutSPD),
                    fadeOutGameObjectLeader.transform.GetChild(i).transform.position.z
                    );
            }

            fadeOutGameObjectLeader.transform.GetChild(i).GetComponent<SpriteRenderer>().color =
                new Color(1, 1, 1, 
                    fadeOutGameObjectLeader.transform.GetChild(i).GetComponent<SpriteRenderer>().color.a 
                    - (Time.deltaTime * fadeOutSPD));
        }

        for (int i = 0; i < 7; i++) {
            // Canvas children use delays 12–18 and wait for them before both the drop and the
            // fade.
            if (fadeoutTimer > fadeOutStartTime[i + 12]) {
                fadeOutCanvasLeader.transform.GetChild(i).GetComponent<RectTransform>().position =
                new Vector3(
                    fadeOutCanvasLeader.transform.GetChild(i).GetComponent<RectTransform>().position.x,
                    fadeOutCanvasLeader.transform.GetChild(i).GetComponent<RectTransform>().position.y - (Time.deltaTime * fadeOutSPD),
                    fadeOutCanvasLeader.transform.GetChild(i).GetComponent<RectTransform>().position.z
                    );

                fadeOutCanvasLeader.transform.GetChild(i).GetComponent<Text>().color =
                 new Color(1, 1, 1,
                     fadeOutCanvasLeader.transform.GetChild(i).GetComponent<Text>().color.a
                     - (Time.deltaTime * fadeOutSPD));
            }
        }

        // Moves others[0] toward local z −6 at twice the fade speed, which is 12 units per second.
        others[0].transform.localPosition = Vector3.MoveTowards(others[0].transform.localPosition, new Vector3(others[0].transform.localPosition.x, others[0].transform.localPosition.y, -6), Time.deltaTime * fadeOutSPD * 2);
        

        others[2].GetComponent<SpriteRenderer>().color =
                 new Color(1, 1, 1,
                     others[2].GetComponent<SpriteRenderer>().color.a
                     - (Time.deltaTime * fadeOutSPD));

        rank.color =
                 new Color(1, 1, 1,
                     rank.color.a
                     - (Time.deltaTime * fadeOutSPD));
        // The rank particles are switched off so no rank effect outlives the fade.
        for (int i = 0; i < 3; i++) {
            rankParticles[i].SetActive(false);
        }
        // The background others[1] starts fading only after 1.2 s, once the front elements are
        // gone.
        if (fadeoutTimer > 1.2f) {
            others[1].GetComponent<SpriteRenderer>().color =
                 new Color(1, 1, 1,
                     others[1].GetComponent<SpriteRenderer>().color.a
                     - (Time.deltaTime * fadeOutSPD));
        }
        // After 1.8 s the shared score data is cleared, the static flags on Book_Usage2 are reset,
        // and this object deactivates, which stops Update.
        if (fadeoutTimer > 1.8f) {
            dataRefresh();
            Book_Usage2.billing = false;
            Book_Usage2.floating = 0;
            Book_Usage2.animating = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the eight reward captions. Caption i is paired with items[i] and
    /// Vars.equipmentAchieved[i] in checkEquipmentInfo.
    /// </summary>
    void itemBoxSettings() {
        itemMessages[0] = "獲得 海螺帽子！！";
        itemMessages[1] = "獲得 水母披肩！！";
        itemMessages[2] = "獲得 鮮奶油帽！！";
        itemMessages[3] = "獲得 草莓聖代杯！！";
        itemMessages[4] = "獲得 導覽帽！！";
        itemMessages[5] = "獲得 導覽服！！";
        itemMessages[6] = "獲得 燈柱帽！！";
        itemMessages[7] = "獲得 侍者服！！";

    }

    /// <summary>
    /// Clears the static Score fields that showScore reads: i 0–3 clear grade[0..3], i 4 the combo,
    /// i 5 the score. i 6 changes nothing.
    /// </summary>
    void dataRefresh() {
        for (int i = 0; i < 7; i++) {
            if (i < 4) {
                Score.grade[i] = 0;
            }
            else if (i == 4) {
                Score.combo = 0;
            }
            else if (i == 5) {
                Score.score = 0;
            }
        }
        Score.tempCombo = 0;
    }

    /// <summary>
    /// At stage 6 the current serial picks at most one reward. Serials 4–7, 9–11, 17–19, 21–23,
    /// 29–31, 34–35, 40–43 and 44–47 map to rewards 0–7, and other serials get none. Each reward
    /// needs the stored high score to exceed a fraction of mMaxScore (0.7, 0.8 or 0.9). It is
    /// granted only while its Vars.equipmentAchieved flag is false, and it is also written to
    /// PlayerPrefs.
    /// </summary>
    void checkEquipmentInfo() {
        //獲取情報係函數中 = 不用移動间 true
        if (array == 6) {
            switch (playerData.tempSerial) {
                case 4:
                case 5:
                case 6:
                case 7: {
                        // Example: a high score of 420000 with mMaxScore 500000 gives 0.84, which
                        // is above 0.7, so reward 0 is granted if it is not yet owned.
                        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.7 && (Vars.equipmentAchieved[0] == false)) {
                            Vars.equipmentAchieved[0] = true;
                            PlayerPrefs.SetInt("equipmentAchieved0", 1);
                            getItem = 1;
                            itemBox.SetActive(true);
                            // A box whose local y is below 719 is snapped back to the centre
                            // before it is shown.
                            if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f) {
                                itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                            }
                            tempItem.sprite = items[0];
                            tempMessage.text = itemMessages[0];
                        }
                        break;
                    }
                case 9:
                case 10:
                case 11: {
                        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.7 && (Vars.equipmentAchieved[1] == false)) {
                            Vars.equipmentAchieved[1] = true;
                            PlayerPrefs.SetInt("equipmentAchieved1", 1);
                            getItem = 1;
                            itemBox.SetActive(true);
                            if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f) {
                                itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                            }
                            tempItem.sprite = items[1];
                            tempMessage.text = itemMessages[1];
                        }
                        break;
                    }
                case 17:
                case 18:
                case 19: {
                        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.8 && (Vars.equipmentAchieved[2] == false)) {
                            Vars.equipmentAchieved[2] = true;
                            PlayerPrefs.SetInt("equipmentAchieved2", 1);
                            getItem = 1;
                            itemBox.SetActive(true);
                            if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f) {
                                itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                            }
                            tempItem.sprite = items[2];
                            tempMessage.text = itemMessages[2];
                        }
                        break;
                    }
                case 21:
                case 22:
                case 23: {
                        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.8 && (Vars.equipmentAchieved[3] == false)) {
                            Vars.equipmentAchieved[3] = true;
                            PlayerPrefs.SetInt("equipmentAchieved3", 1);
                            getItem = 1;
                            itemBox.SetActive(true);
                            if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f) {
                                itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                            }
                            tempItem.sprite = items[3];
                            tempMessage.text = itemMessages[3];
                        }
                        break;
                    }
                case 29:
                case 30:
                case 31: {
                        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.9 && (Vars.equipmentAchieved[4] == false)) {
                            Vars.equipmentAchieved[4] = true;
                            PlayerPrefs.SetInt("equipmentAchieved4", 1);
                            getItem = 1;
                            itemBox.SetActive(true);
                            if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f) {
                                itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                            }
                            tempItem.sprite = items[4];
                            tempMessage.text = itemMessages[4];
                        }
                        break;
                    }
                case 34:
                case 35: {
                        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.9 && (Vars.equipmentAchieved[5] == false)) {
                            Vars.equipmentAchieved[5] = true;
                            PlayerPrefs.SetInt("equipmentAchieved5", 1);
                            getItem = 1;
                            itemBox.SetActive(true);
                            if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f) {
                                itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                            }
                            tempItem.sprite = items[5];
                            tempMessage.text = itemMessages[5];
                        }
                        break;
                    }
                case 40:
                case 41:
                case 42:
                case 43: {
                        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.7 && (Vars.equipmentAchieved[6] == false)) {
                            Vars.equipmentAchieved[6] = true;
                            PlayerPrefs.SetInt("equipmentAchieved6", 1);
                            getItem = 1;
                            itemBox.SetActive(true);
                            if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f) {
                                itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                            }
                            tempItem.sprite = items[6];
                            tempMessage.text = itemMessages[6];
                        }
                        break;
                    }
                case 44:
                case 45:
                case 46:
                case 47: {
                        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore > 0.7 && (Vars.equipmentAchieved[7] == false)) {
                            Vars.equipmentAchieved[7] = true;
                            PlayerPrefs.SetInt("equipmentAchieved7", 1);
                            getItem = 1;
                            itemBox.SetActive(true);
                            if (itemBox.GetComponent<RectTransform>().localPosition.y < 719f) {
                                itemBox.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
                            }
                            tempItem.sprite = items[7];
                            tempMessage.text = itemMessages[7];
                        }
                        break;
                    }
            }



        }

        //6 ~ 7 单撃時無視 - 顯示Info不返回SongList
        if (Input.GetMouseButtonDown(0)) {
            //若有獲取道具 顯示道具後返回SongList
            if (getItem > 0 ) {
                // A click at stage 6 or later goes to the box flight if a reward was set, or
                // straight to saving and fading out otherwise.
                array = 7;
            }
            //否則 直接返回SongList
            else {
                array = 8;
            }
        }
        
    }

    /// <summary>
    /// At stage 7, x grows by 450 per second and y = 0.0011490951·x², so the box reaches y ≈ 400 at
    /// x = 590. Scale shrinks linearly as (590 − x)/590, from 1 at x = 0 to 0 at x = 590. Starting
    /// from 0, the flight takes about 1.3 s.
    /// </summary>
    void itemBoxMovement() {
        if (array == 7) {
            itemBoxPosX += Time.deltaTime * 450;
            // On reaching 590, x is clamped, getItem is cleared and the stage moves to 8.
            if (itemBoxPosX > 590) {
                itemBoxPosX = 590f;
                getItem = 0;
                if (getItem <= 0) {
                    array = 8;
                }
            }
            itemBox.GetComponent<RectTransform>().localPosition = new Vector2(itemBoxPosX, (0.0011490951f * itemBoxPosX * itemBoxPosX));
            itemBox.GetComponent<RectTransform>().localScale = new Vector2((590 - itemBoxPosX) / 590, (590 - itemBoxPosX) / 590);

            #region 點擊時 讓盒子消失
            // A click while the box's y is below −300 ends the flight early and puts the box at
            // (590, 400), the flight's end point.
            if (Input.GetMouseButtonDown(0)) {
                if (itemBox.GetComponent<RectTransform>().localPosition.y < -300f) {
                    array = 8;
                    itemBox.GetComponent<RectTransform>().localPosition = new Vector2(590, 400);
                    itemBox.GetComponent<RectTransform>().localScale = new Vector2((590 - itemBoxPosX) / 590, (590 - itemBoxPosX) / 590);
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Waits one second, then advances array by one stage.
    /// </summary>
    IEnumerator wait() {
        yield return new WaitForSeconds(1.0f);
        array ++;
        yield return 0;
    }

    /// <summary>
    /// Works only once 0.04 s of frame time has built up. Each step raises the active counter by a
    /// fixed amount. When the counter reaches its target, the exact value is written, because
    /// counters can overshoot, and array advances. Example: a grade of 100 rising by 3 takes 34
    /// steps, about 1.4 s. The score rises by a tenth of Score.score per step, so it finishes in
    /// about ten steps.
    /// </summary>
    void showScore() {
        if (timeCnt < 0.04f) {
            return;
        }
        timeCnt = 0f;
        if(array < 6) {
            // A tick sound plays on every counting step.
            GetComponent<AudioSource>().PlayOneShot(SEs[0],mySEVolume);
        }
        else {
            
        }
        #region 顯示評價
        if (array < 4) {
            //每0.05秒增加一定數 直到數 >= 值
            if (tempScore[array] < Score.grade[array]) {
                // Grade counters rise by 3 per step.
                tempScore[array] += 3;
                grades[array].text = tempScore[array].ToString();
            }
            else {
                //保險措施
                grades[array].text = Score.grade[array].ToString();
                array++;
            }
        }

        //連擊
        else if (array == 4) {
            if (tempScore[array] < Score.combo) {
                // The combo counter rises by 4 per step.
                tempScore[array] += 4;
                grades[array].text = tempScore[array].ToString();
            }
            else {
                grades[array].text = Score.combo.ToString();
                array++;
            }
        }

        //分數
        else if (array == 5) {
            if (tempScore[array] < Score.score) {
                // Adds a tenth of the final score per step.
                tempScore[array] += (int)(Score.score / 10f);
                grades[array].text = tempScore[array].ToString();
            }
            else {
                grades[array].text = ((int)Score.score).ToString();
                array++;
            }
        }

        //百分比
        //若有高分 高分更新
        //狀態更新
        //獲得評價 評價顯示
        //評價音效
        else if(array == 6) {
            //因為sound冲突 grade是showup的 然后又加

                grades[0].text = Score.grade[0].ToString();
                grades[1].text = Score.grade[1].ToString();
                grades[2].text = Score.grade[2].ToString();
                grades[3].text = Score.grade[3].ToString();
                grades[4].text = Score.combo.ToString();
                grades[5].text = Score.score.ToString();
            // Stage 6 repeats on every step until the click. It rewrites the final values, lights
            // newRecord and stores the score when it beats the stored high score, and reruns
            // checkRank.
            if (Score.score > playerData.songs[playerData.tempSerial].mHighScore) {
                newRecord.enabled = true;
                playerData.songs[playerData.tempSerial].mHighScore = Score.score;
            }

            checkRank();

            // mMaxScore is 1000 for each note in grades 0–3. checkRank above runs before this
            // line, so it reads the value stored by the previous step or from earlier. Example:
            // 500 notes give 500000, and a score of 460000 shows "92.00%".
            playerData.songs[playerData.tempSerial].mMaxScore = 1000f * (Score.grade[0] + Score.grade[1] + Score.grade[2] + Score.grade[3]);
            grades[6].text = ((Score.score / playerData.songs[playerData.tempSerial].mMaxScore) * 100f).ToString("f2") + "%";
        }
        #endregion


        
    }

    /// <summary>
    /// The rank uses this play's score ratio, while the clear seal and unlocks use the stored
    /// high-score ratio.
    /// </summary>
    void checkRank() {

        /// <summary>
        /// 條件1級展示showBack
        /// 9：7：1：1
        /// </summary>
        if (Score.score / playerData.songs[playerData.tempSerial].mMaxScore >= 0.97) {
            // Ratio ≥ 0.97 shows ranks[4] with particle 0, ≥ 0.9 shows ranks[0] with particle 1,
            // and ≥ 0.8 shows ranks[1] with particle 2. Ranks[2] and ranks[3], used below, have no
            // particles, and a ratio under 0.5 shows no rank.
            rank.sprite = ranks[4];
            rank.enabled = true;
            rankParticles[0].SetActive(true);
        }

        /// <summary>
        /// 9：7：1 0
        /// </summary>
        else if (Score.score / playerData.songs[playerData.tempSerial].mMaxScore >= 0.9) {
            rank.sprite = ranks[0];
            rank.enabled = true;
            rankParticles[1].SetActive(true);
        }



        /// <summary>
        /// 9：1：1：3
        /// </summary>
        else if (Score.score / playerData.songs[playerData.tempSerial].mMaxScore >= 0.8) {
            rank.enabled = true;
            rank.sprite = ranks[1];
            rankParticles[2].SetActive(true);
        }

        /// <summary>
        /// 7：1：3：1
        /// </summary>
        else if (Score.score / playerData.songs[playerData.tempSerial].mMaxScore >= 0.7) {
            rank.enabled = true;
            rank.sprite = ranks[2];
        }

        /// <summary>
        /// 5：3：3：1
        /// </summary>
        else if (Score.score / playerData.songs[playerData.tempSerial].mMaxScore >= 0.5) {
            rank.enabled = true;
            rank.sprite = ranks[3];
        }
        else {
            rank.enabled = false;
        }

        /// <summary>
        /// 通關稱號
        /// </summary>
        if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.7) {
            // Clearing unlocks songs by song index, which is tempSerial / 4.
            clearSeal.enabled = true;
            #region 解鎖下一首

            // Songs below index 11 unlock the next song and mark themselves accessed. For example,
            // serial 13 is song 3, so song 4 unlocks.
            if (playerData.tempSerial / 4 < 11) {
                //序號 / 4 = 第幾曲
                if (playerData.tempSerial / 4 < 11) {
                    Vars.songUnlocked[(playerData.tempSerial / 4) + 1] = true;
                }
                CollectionsPageManager.songAccessed[(playerData.tempSerial / 4)] = true;
            }
            
            #endregion

            #region 解鎖下一御殿曲
            // Songs 0, 3 and 6 also unlock and mark the song three ahead. From song 3 that is song
            // 6.
            if(playerData.tempSerial / 4 % 3 == 0 && playerData.tempSerial / 4 < 9) {
                if (playerData.tempSerial / 4 < 9) {
                    Vars.songUnlocked[(playerData.tempSerial / 4) + 3] = true;
                }
                CollectionsPageManager.songAccessed[(playerData.tempSerial / 4) + 3] = true;
            }
            #endregion
        }
        else {
            clearSeal.enabled = false;
        }

        /// <summary>
        /// 達成條件
        /// FOME可優先顯示
        /// </summary>
        achievementPic.enabled = true;
        // With no grade 1–3 hits, achievementPics[1] is shown and mAchievement becomes 2. If only
        // grade[3] is zero, achievementPics[0] is shown and mAchievement becomes 1. Otherwise the
        // picture is hidden and mAchievement is left unchanged.
        if((int)(Score.grade[3] + Score.grade[2] + Score.grade[1]) == 0) {
            achievementPic.sprite = achievementPics[1];
            playerData.songs[playerData.tempSerial].mAchievement = 2;
        }
        else if((int)Score.grade[3] == 0) {
            achievementPic.sprite = achievementPics[0];
            playerData.songs[playerData.tempSerial].mAchievement = 1;
        }
        else {
            achievementPic.enabled = false;
        }

        if (!checkedRank) {
            checkedRank = true;
            // SEs[1] plays when the high-score ratio is at least 0.97, and SEs[2] plays otherwise.
            if (playerData.songs[playerData.tempSerial].mHighScore / playerData.songs[playerData.tempSerial].mMaxScore >= 0.97) {
                GetComponent<AudioSource>().PlayOneShot(SEs[1], mySEVolume);
            }
            else {
                GetComponent<AudioSource>().PlayOneShot(SEs[2], mySEVolume);
            }
        }
    }
}
