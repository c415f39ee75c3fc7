// The songbook (Song_List), the older songbook and the two results screens.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static Text Txt(string name, GameObject parent, string text = "")
	{
		// Txt makes a plain object with a Text, without the RectTransform that Img gets through
		// UI.
		Text t = Add<Text>(Obj(name, 0, 0, 0, parent));
		t.text = text;
		return t;
	}

	static Image Img(string name, GameObject parent, string sprite = null)
	{
		// Img always makes a 100 by 100 element at the parent's origin, and without a sprite name
		// the Image has no sprite.
		Image i = Add<Image>(UI(name, parent, 0, 0));
		if (sprite != null) i.sprite = Spr(sprite);
		return i;
	}

	static GameObject Canvas()
	{
		GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
		// The canvas is only a RectTransform scaled 0.01, so 100 canvas units make one world unit.
		canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		return canvas;
	}

	static Page_Info Page(string name, Book_Usage2 book)
	{
		// Each page is a child of the book and links back to it through myBook.
		GameObject page = Obj(name, 0, 0, 0, book.gameObject);
		Page_Info info = Add<Page_Info>(page);
		info.myBook = book;
		info.testText = Txt(name + "Song", page);
		info.scoreText = Txt(name + "Score", page);
		// A display slot given no sprite name shows a sprite named after its object, such as
		// Page01StartLight; the arrays set beside each slot hold the numbered sprites.
		info.startLight = Sprite(name + "StartLight", 0, 0, 0, null, page);
		// Four light sprites, startLight0 to startLight3; the song names and pictures below have
		// twelve each.
		info.lights = Sprs("startLight", 4);
		info.GameStartHint = Inactive(Label(name + "StartHint", 0, 0, "Tap the page twice to start", page).gameObject);
		info.songName = Sprite(name + "SongName", 0, 0, 0, null, page);
		info.songNames = Sprs("songName", 12);
		info.clearSeal = Sprite(name + "ClearSeal", 0, 0, 0, "clearSeal", page);
		info.achievementPic = Sprite(name + "Achievement", 0, 0, 0, null, page);
		info.achievementPics = Sprs("achievement", 2);
		info.equipmentHint = Sprite(name + "EquipmentHint", 0, 0, 0, null, page);
		info.equipmentHints = Sprs("equipmentHint", 2);
		info.SongPic = Sprite(name + "SongPic", 0, 0, 0, null, page);
		info.SongPics = Sprs("songPic", 12);
		info.normalDiffIcons = Obj(name + "DiffIcons", 0, 0, 0, page);
		Add<diffChoices>(info.normalDiffIcons);
		// The three level Images sit under DiffIcons, which also carries a diffChoices, and
		// diffSerials offers eleven level sprites, level0 to level10.
		info.diffSerial = new[] { Img(name + "LevelEasy", info.normalDiffIcons), Img(name + "LevelNormal", info.normalDiffIcons), Img(name + "LevelHard", info.normalDiffIcons) };
		info.diffSerials = Sprs("level", 11);
		info.NMIcon = Sprite(name + "NMIcon", 0, 0, 0, "nmIcon", page);
		info.NMBGP = Obj(name + "NMBackground", 0, 0, 0, page);
		// Five backgrounds, nmBackground0 to nmBackground4, become children of NMBackground and
		// are not kept in fields.
		for (int i = 0; i < 5; i++) Sprite(name + "NMBackground" + i, 0, 0, 0, "nmBackground" + i, info.NMBGP);
		return info;
	}

	static void SongList()
	{
		Camera cam = MainCamera();
		Fps();
		diffChoices diff = Add<diffChoices>(cam.gameObject);
		// The four difficulty choices sit in a row at y -3, 1.5 units apart, from x -2 to 2.5.
		diff.choices = new[] { Sprite("Easy", -2, -3).transform, Sprite("Normal", -0.5f, -3).transform, Sprite("Hard", 1, -3).transform, Sprite("NM", 2.5f, -3).transform };
		Sprite("LeftArrow", -9, 0);
		Sprite("RightArrow", 6.5f, 0);
		Sprite("BackButton", 8, 4);
		Sprite("BoardTab", -4.4f, -4);
		GameObject canvas = Canvas();

		GameObject bookObj = Obj("Book");
		Book_Usage2 book = Add<Book_Usage2>(bookObj);
		Add<AudioSource>(bookObj);
		Animation anim = Add<Animation>(bookObj);
		book.bookAnims = new[] { AnimClip("openBook", 1), AnimClip("flipForward", 1), AnimClip("flipBack", 1) };
		// Each clip is added to the Animation under its own name: openBook, flipForward and
		// flipBack.
		foreach (AnimationClip c in book.bookAnims) anim.AddClip(c, c.name);
		book.bookUp = Obj("BookUp", 0, 0, 0, bookObj);
		// Twelve song slots, all left null.
		book.theSongs = new AudioClip[12];
		book.SEs = Clips("bookSE", 4);
		// Both pages link back to the book, which keeps only their GameObjects.
		book.page01 = Page("Page01", book).gameObject;
		book.page02 = Page("Page02", book).gameObject;
		GameObject regions = Obj("Regions");
		regions.transform.localScale = new Vector3(0.37f, 0.37f, 1);
		book.countryTags = new Transform[4];
		// Dividing the local y by the 0.37 scale makes the world y -1.8 * (i - 1): 1.8, 0, -1.8
		// and -3.6 for tags 0 to 3, all at world x 8.14 (22 * 0.37).
		for (int i = 0; i < 4; i++) book.countryTags[i] = Sprite("Region" + i, 22, -1.8f * (i - 1) / 0.37f, 0, null, regions).transform;
		// Four positions, all starting at zero.
		book.countryTagPos = new Vector3[4];
		book.diffChoiceInMainCam = diff;
		// At the canvas scale of 0.01 this board sits at world (-11.2, -3) and measures 3 by 2
		// units.
		book.leftFloatingBoard = (RectTransform)UI("LeftBoard", canvas, -1120, -300, 300, 200).transform;
		book.highScore = Txt("HighScore", book.leftFloatingBoard.gameObject);
		book.rank = Img("Rank", book.leftFloatingBoard.gameObject);
		book.ranks = Sprs("rank", 5);

		// A strip of 1920 by 300 canvas units, 19.2 by 3 world units, at canvas y 12.
		GameObject qs = UI("QSongSelection", canvas, 0, 12, 1920, 300);
		QSongSelection q = Add<QSongSelection>(qs);
		Add<AudioSource>(qs);
		book.QSongSelection = q;
		q.tagLeader = UI("main", qs, 0, 0);
		// The tag template is built under the canvas and made into a prefab; it has an Image but
		// no sprite.
		GameObject tag = UI("SongTag", canvas, 0, 0, 180, 80);
		Add<Image>(tag);
		q.songTagPrefab = Prefab(tag);
		// q.tags holds 13 sprites, songTag0 to songTag12.
		q.tags = Sprs("songTag", 13);
		q.moveSPD = 100;
		q.tagsInterval = 200;
		q.scrollSPD = 1;
		q.songNames = Sprs("songName", 12);
		q.tempSongName = Img("QSongName", qs);
		q.countryTags = Sprs("region", 4);
		q.tempCountryTag = Img("QRegion", qs);
		// The book and the quick selection share one diffChoices, the one on the camera.
		q.diffChoiceInMainCam = diff;
		q.SEs = Clip("tagClick");

		// Billing hands back the manager already inactive.
		book.billingManager = Billing(canvas, q);
		TouchEffects(cam);
	}

	static GameObject Billing(GameObject canvas, QSongSelection q)
	{
		GameObject go = Obj("BillingManager");
		BillingManager bill = Add<BillingManager>(go);
		Add<AudioSource>(go).clip = Clip("resultsBGM", 10);
		bill.myQSongSele = q;
		// fadeOutGameObjectLeader groups the world-space result pieces, while fadeOutCanvasLeader
		// below groups the texts on the canvas.
		GameObject pieces = bill.fadeOutGameObjectLeader = Obj("ResultPieces", 0, 0, 0, go);
		bill.diff = Sprite("ResultDifficulty", 0, 0, 0, null, pieces);
		bill.diffs = Sprs("difficulty", 4);
		bill.diffSerial = Sprite("ResultLevel", 0, 0, 0, null, pieces);
		bill.diffSerialTenth = Sprite("ResultLevelTens", 0, 0, 0, "level1", pieces);
		// The object stays active, but its renderer is off, so it shows nothing at first.
		bill.diffSerialTenth.enabled = false;
		bill.diffSerials = Sprs("level", 10);
		bill.clearSeal = Sprite("ResultClearSeal", 0, 0, 0, "clearSeal", pieces);
		bill.newRecord = Sprite("NewRecord", 0, 0, 0, null, pieces);
		bill.achievementPic = Sprite("ResultAchievement", 0, 0, 0, null, pieces);
		bill.achievementPics = Sprs("achievement", 2);
		bill.songName = Sprite("ResultSongName", 0, 0, 0, null, pieces);
		bill.songNames = Sprs("songName", 12);
		bill.songPic = Sprite("ResultSongPic", 0, 0, 0, null, pieces);
		bill.songPics = Sprs("songPic", 12);
		// Four decoration sprites go under the pieces but are not kept in fields.
		for (int i = 0; i < 4; i++) Sprite("ResultDeco" + i, 0, 0, 0, null, pieces);
		bill.fadeOutCanvasLeader = UI("ResultTexts", canvas, 0, 0);
		bill.texts = new GameObject[7];
		string[] names = { "Perfect", "Great", "Good", "Miss", "Combo", "ScoreValue", "Percent" };
		// Each text is named by its slot: 0 to 4 run Perfect through Combo, 5 is ScoreValue and 6
		// is Percent.
		for (int i = 0; i < 7; i++) bill.texts[i] = Add<Text>(UI(names[i], bill.fadeOutCanvasLeader, 0, 0)).gameObject;
		bill.others = new[] { Obj("ResultPanel", 0, 0, 0, go), Sprite("ResultBack", 0, 0, 0, null, go).gameObject, Sprite("ResultFrame", 0, 0, 0, null, go).gameObject };
		bill.billingBacks = Sprs("resultBack", 2);
		bill.rank = Sprite("ResultRank", 0, 0, 0, null, go);
		bill.ranks = Sprs("rank", 5);
		bill.rankParticles = new GameObject[3];
		// Three particle holders, each hidden.
		for (int i = 0; i < 3; i++) bill.rankParticles[i] = Inactive(Obj("RankParticles" + i, 0, 0, 0, go));
		// The item box hangs under the canvas, not under the manager, so it is hidden on its own;
		// its picture and message are its children.
		bill.itemBox = Inactive(UI("ItemBox", canvas, 0, 0));
		bill.tempItem = Img("ItemPicture", bill.itemBox);
		bill.tempMessage = Txt("ItemMessage", bill.itemBox);
		bill.items = Sprs("item", 8);
		bill.SEs = Clips("resultSE", 3);
		// The manager and everything under it start hidden, while the ResultTexts group and
		// ItemBox, which live on the canvas, are not affected.
		return Inactive(go);
	}
}
