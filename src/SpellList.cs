/*
 * Draws the owning player's spell book window and tracks XP, level and unspent points for three
 * schools: fury, protection and assistance. addXp adds XP to a school and, once the total reaches
 * getNextLevelXp, grants a level and a point. OnGUI shows the selected school's progress bar and
 * spell icons. Spending a point sets that spell's flag in learnedSpells and calls
 * prepareWritingSpells, which sends the learned list to the server; loadLearnedSpells reads the
 * same comma format back. Hovering an icon fills the tip fields, and the tip is drawn after the
 * scroll view.
 */
using UnityEngine;

public class SpellList : MonoBehaviour {

/// <summary>
/// Selected school tab. OnGUI compares it with "fury", "protection" and "assistance", and any other
/// value draws no tab content.
/// </summary>
private string tab = string.Empty;
public bool showSpellList;
public Texture2D[] spellIcons;
public GUISkin skin;
public Vector2 scrollPosition;
public Texture2D windowBg,spellsBg;
public bool showTip;
/// <summary>
/// Tip contents, set by setTipInfo while an icon is hovered. tipId is the spell id used for the
/// cooldown lookup.
/// </summary>
private string TipName;
private string TipDescription;
private int tipId;

/// <summary>
/// Unspent points per school, earned one per level in addXp and spent by the add buttons. Start
/// zeroes them, and prepareWritingSpells sends only learned spell ids, not points.
/// </summary>
private int furySpellPoints;
private int protectionSpellPoints;
private int assistanceSpellPoints;
 
public int furyLevel;
public int furyXP;

public int protectionLevel;
public int protectionXP;

public int assistanceLevel;
public int assistanceXP;

public Connecter connecter;
/// <summary>
/// One flag per spell id, indexed directly. OnGUI reads ids up to 12, so the array needs at least
/// 13 entries.
/// </summary>
public bool[] learnedSpells;

// Use this for initialization
void Start () {
// Every other method reaches the effect, menu, sound and player controllers through this object,
// found by its scene name.
connecter = (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter));

assistanceSpellPoints = 0;
furySpellPoints = 0;
protectionSpellPoints = 0;
tab = "fury";

showSpellList = false;
// Icons come from the Player on this same object and are indexed by spell id, like learnedSpells.
Player p = (Player)gameObject.GetComponent(typeof(Player));
spellIcons = p.spellIcons;
}

/// <summary>
/// Called during OnGUI while the mouse is over an icon. OnGUI clears showTip before checking the
/// icons, so the tip lasts only while hovering.
/// </summary>
void setTipInfo(string name, string desc, int id){
TipName = name;
TipDescription = desc;
showTip = true;
tipId = id;
}

/// <summary>
/// An unknown type string changes nothing. XP is a running total that is never reduced on level up,
/// and each call checks the threshold once, so one call raises at most one level. Example: fury
/// level 0 with 140 XP plus 20 gives 160, which is at least 150, so the player reaches level 1 with
/// one point and the next threshold becomes 188.
/// </summary>
public void addXp(string type, int amount){
if(type == "fury"){
furyXP += amount;
if(furyXP >= getNextLevelXp("fury")){
//level up
furyLevel++;
furySpellPoints++;
// Fury plays effect 6 at the player's position; the other two schools raise it 4 units.
// levelUpSkill tells the menu which school rose: 0 for fury, 2 for protection, 1 for assistance.
connecter.effectCtrl.spelleffect(6, gameObject.transform.position, Quaternion.identity);
connecter.menuCtrl.showLevelUpScreen = true;
connecter.menuCtrl.levelUpSkill = 0;
connecter.playerCtrl.cameraCtrl.lockCursor = false;
}
}
if(type == "protection"){
protectionXP += amount;
if(protectionXP >= getNextLevelXp("protection")){
//level up
protectionLevel++;
protectionSpellPoints++;
connecter.effectCtrl.spelleffect(6, gameObject.transform.position + new Vector3(0,4,0), Quaternion.identity);
connecter.menuCtrl.showLevelUpScreen = true;
connecter.menuCtrl.levelUpSkill = 2;
connecter.playerCtrl.cameraCtrl.lockCursor = false;
}
}
if(type == "assistance"){
assistanceXP += amount;
if(assistanceXP >= getNextLevelXp("assistance")){
//level up
assistanceLevel++;
assistanceSpellPoints++;
connecter.effectCtrl.spelleffect(6, gameObject.transform.position + new Vector3(0,4,0), Quaternion.identity);
connecter.menuCtrl.showLevelUpScreen = true;
connecter.menuCtrl.levelUpSkill = 1;
connecter.playerCtrl.cameraCtrl.lockCursor = false;
}
}
}

/// <summary>
/// Parses the format that prepareWritingSpells builds, such as "1,4,5,". The trailing comma leaves
/// an empty last element, which is skipped. Flags that are already set stay set. A non-numeric
/// element throws on conversion, and an id past the array's end throws on indexing.
/// </summary>
public void loadLearnedSpells(string spells){
//seperate char into array
string[] things = spells.Split(',');
	foreach (string element in things)
	{
			if(element != null && element != string.Empty){
			learnedSpells[System.Convert.ToInt32(element)] = true;
			}
	}
}

/// <summary>
/// Learned 1, 4 and 5 give "1,4,5,". The string goes with the player name to the server's
/// writeLearnedSpells RPC. Callers set the new flag first so that the new spell is included.
/// </summary>
public void prepareWritingSpells(){
string s = string.Empty;
for (int i = 0; i < learnedSpells.Length; i++)
	{
	if(learnedSpells[i])s += i + ",";
	}
	GetComponent<NetworkView>().RPC("writeLearnedSpells", RPCMode.Server, s, connecter.playerCtrl.playerName);
}

/// <summary>
/// XP total needed to pass the current level: 150 * 1.25^level, rounded. Level 0 needs 150, level 1
/// needs 188 (187.5 rounded), level 2 needs 234. Below level 0, and for an unknown school, it gives 0.
/// </summary>
public int getNextLevelXp(string type){
if(type == "fury")return furyLevel < 0 ? 0 : Mathf.RoundToInt(150 * Mathf.Pow(1.25f, furyLevel));
if(type == "protection")return protectionLevel < 0 ? 0 : Mathf.RoundToInt(150 * Mathf.Pow(1.25f, protectionLevel));
if(type == "assistance")return assistanceLevel < 0 ? 0 : Mathf.RoundToInt(150 * Mathf.Pow(1.25f, assistanceLevel));
return 0;
}


/// <summary>
/// Only the owning network instance draws. Unity calls OnGUI once per GUI event, so state set here,
/// such as showTip, is rebuilt on every pass.
/// </summary>
void OnGUI() {
GUI.skin = skin;

if (GetComponent<NetworkView>().isMine) {

if(showSpellList){
GUI.Box(new Rect(Screen.width/2 - 200, Screen.height/2 - 280, 400, 512), string.Empty, skin.GetStyle("Defaultwindowbg"));
// The content is 800 high inside a 490-high view, so the page scrolls vertically. Inside the view,
// rects and the mouse position are in content coordinates.
scrollPosition = GUI.BeginScrollView(new Rect(Screen.width/2 - 185, Screen.height/2 - 270, 370, 490), scrollPosition, new Rect(0, 0, 0, 800));
GUI.DrawTexture(new Rect(0, 0, 350, 800), spellsBg);

if(GUI.Button(new Rect(15, 50, 110, 50), "Spells of\nFury")){tab = "fury";}
if(GUI.Button(new Rect(120, 50, 110, 50), "Spells of\nProtection")){tab = "protection";}
if(GUI.Button(new Rect(225, 50, 110, 50), "Spells of\nAssistance")){tab = "assistance";}



// Cleared before the tab's icons are checked, so only an icon hovered in this pass can turn it
// back on.
showTip = false;
if(tab == "assistance"){
if(assistanceSpellPoints > 0){
GUI.Label(new Rect(275, 110, 70, 25), "+Lvl(" + assistanceSpellPoints + ")",  skin.GetStyle("Inventory_itemstatsgreen"));
}
GUI.Label(new Rect(0, 100, 350, 30), "Spells of Assistance Lv " + assistanceLevel, skin.GetStyle("windowtitle"));

GUI.Label(new Rect(20, 140, 50, 25), "Lv " + assistanceLevel);
GUI.Label(new Rect(20, 165, 50, 25), "" + assistanceXP);
GUI.Label(new Rect(297, 140, 50, 25), "Lv " + (assistanceLevel+1));
GUI.Label(new Rect(297, 165, 50, 25), "" + getNextLevelXp("assistance"));

//XP
// Draw XP background
GUI.Box(new Rect(55, 140, 238, 28),"", skin.GetStyle("XPbar"));

// Briefly lowers the level to read the previous threshold, the XP at which this level began. It
// must be raised straight back before anything else reads assistanceLevel. At level 0 this gives
// 0.
assistanceLevel--;
// The bar below is 193 pixels times the part of this level's XP span already earned, in integer
// arithmetic. Example: level 1 with 170 XP gives lastLvl 150 and a next threshold of 188, so the
// width is 193 * 20 / 38 = 101.
int lastLvl = getNextLevelXp("assistance");
assistanceLevel++;
// Draw XP bar
GUI.Box(new Rect(77,147, 193 * (assistanceXP - lastLvl) / (getNextLevelXp("assistance") - lastLvl),13), "", skin.GetStyle("Blue"));

// Draw XP glass
GUI.Box(new Rect(77,147,193,13),"", skin.GetStyle("XPbarglass"));


// Icons 5, 6 and 7 form a chain in which each needs the one before it learned. Icons 9 and 8 need
// only a point.
Rect icon = new Rect(57, 190, 56, 56);

GUI.DrawTexture(icon, spellIcons[5]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("lumos :D", "light :D", 5);
}

if(!learnedSpells[5])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
// GUI.Button comes last in the condition, so the add button is drawn only for an unlearned spell
// when a point is available. On a click the flag is set before the send, and one assistance point
// is spent.
if(!learnedSpells[5] && assistanceSpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[5] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		assistanceSpellPoints--;
	}




icon = new Rect(57, 270, 56, 56);

GUI.DrawTexture(icon, spellIcons[6]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("big lumos :D", "lightss :D", 6);
}

if(!learnedSpells[6])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
// Also needs spell 5 learned.
if(!learnedSpells[6] && learnedSpells[5] && assistanceSpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[6] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		assistanceSpellPoints--;
	}


icon = new Rect(57, 350, 56, 56);

GUI.DrawTexture(icon, spellIcons[7]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("bigger lumos :D", "lightss lol :D", 7);
}

if(!learnedSpells[7])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
if(!learnedSpells[7] && learnedSpells[6] && assistanceSpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[7] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		assistanceSpellPoints--;
	}


icon = new Rect(148, 190, 56, 56);

GUI.DrawTexture(icon, spellIcons[9]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("teelprot", "flash:D", 9);
}

if(!learnedSpells[9])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
if(!learnedSpells[9] && assistanceSpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[9] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		assistanceSpellPoints--;
	}


icon = new Rect(242, 190, 56, 56);

GUI.DrawTexture(icon, spellIcons[8]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("teelprot portal", "portl:D", 8);
}

if(!learnedSpells[8])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
if(!learnedSpells[8] && assistanceSpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[8] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		assistanceSpellPoints--;
	}
}
if(tab == "protection"){
if(protectionSpellPoints > 0){
GUI.Label(new Rect(275, 110, 70, 25), "+Lvl(" + protectionSpellPoints + ")",  skin.GetStyle("Inventory_itemstatsgreen"));
}
GUI.Label(new Rect(0, 100, 350, 30), "Spells of Protection Lv " + protectionLevel, skin.GetStyle("windowtitle"));

GUI.Label(new Rect(20, 140, 50, 25), "Lv " + protectionLevel);
GUI.Label(new Rect(20, 165, 50, 25), "" + protectionXP);
GUI.Label(new Rect(297, 140, 50, 25), "Lv " + (protectionLevel+1));
GUI.Label(new Rect(297, 165, 50, 25), "" + getNextLevelXp("protection"));

//XP
// Draw XP background
GUI.Box(new Rect(55, 140, 238, 28),"", skin.GetStyle("XPbar"));

// The same temporary lowering as in the assistance tab gives the XP at which the current
// protection level began.
protectionLevel--;
int lastLvl = getNextLevelXp("protection");
protectionLevel++;
// Draw XP bar
GUI.Box(new Rect(77,147, 193 * (protectionXP - lastLvl) / (getNextLevelXp("protection") - lastLvl),13), "", skin.GetStyle("Blue"));

// Draw XP glass
GUI.Box(new Rect(77,147,193,13),"", skin.GetStyle("XPbarglass"));

Rect icon = new Rect(57, 190, 56, 56);

GUI.DrawTexture(icon, spellIcons[4]);
if(icon.Contains(Event.current.mousePosition)){			
setTipInfo("Shield", "shield :D", 4);
}

if(!learnedSpells[4])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
if(!learnedSpells[4] && protectionSpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[4] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		protectionSpellPoints--;
	}

icon = new Rect(57, 270, 56, 56);

GUI.DrawTexture(icon, spellIcons[3]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("Fire shield", "shield :D", 3);
}

if(!learnedSpells[3])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
// Spell 3 needs spell 4 learned and protection level 5 or higher.
if(!learnedSpells[3] && learnedSpells[4] && protectionLevel >= 5 && protectionSpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[3] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		protectionSpellPoints--;
	}

icon = new Rect(57, 350, 56, 56);

GUI.DrawTexture(icon, spellIcons[12]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("Self heal", "hp gainz :Dd", 12);
}

if(!learnedSpells[12])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
// Spell 12 needs protection level 7 or higher and no other spell.
if(!learnedSpells[12] && protectionLevel >= 7 && protectionSpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[12] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		protectionSpellPoints--;
	}

}



if(tab == "fury"){
if(furySpellPoints > 0){
GUI.Label(new Rect(275, 110, 70, 25), "+Lvl(" + furySpellPoints + ")",  skin.GetStyle("Inventory_itemstatsgreen"));
}
GUI.Label(new Rect(0, 100, 350, 30), "Spells of Fury Lv " + furyLevel, skin.GetStyle("windowtitle"));

GUI.Label(new Rect(20, 140, 50, 25), "Lv " + furyLevel);
GUI.Label(new Rect(20, 165, 50, 25), "" + furyXP);
GUI.Label(new Rect(297, 140, 50, 25), "Lv " + (furyLevel+1));
GUI.Label(new Rect(297, 165, 50, 25), "" + getNextLevelXp("fury"));

//XP
// Draw XP background
GUI.Box(new Rect(55, 140, 238, 28),"", skin.GetStyle("XPbar"));

// The same lowering trick for fury. At level 0, level -1 makes getNextLevelXp return 0, so the bar
// spans 0 to 150; 75 XP draws 193 * 75 / 150 = 96 pixels.
furyLevel--;
int lastLvl = getNextLevelXp("fury");
furyLevel++;
// Draw XP bar
GUI.Box(new Rect(77,147, 193 * (furyXP - lastLvl) / (getNextLevelXp("fury") - lastLvl),13), "", skin.GetStyle("Blue"));

// Draw XP glass
GUI.Box(new Rect(77,147,193,13),"", skin.GetStyle("XPbarglass"));

Rect icon = new Rect(57, 190, 56, 56);

GUI.DrawTexture(icon, spellIcons[1]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("Fire blast", "Instantly cast an explosion of fire at target location", 1);
}

if(!learnedSpells[1])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
if(!learnedSpells[1] && furySpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[1] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		furySpellPoints--;
	}

icon = new Rect(57, 270, 56, 56);

GUI.DrawTexture(icon, spellIcons[2]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("Fire wall", "wall :D", 2);
}

if(!learnedSpells[2])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
// Spell 2 needs spell 1 learned and fury level 8 or higher.
if(!learnedSpells[2] && learnedSpells[1] && furyLevel >= 8 && furySpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[2] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		furySpellPoints--;
	}

icon = new Rect(148, 190, 56, 56);

GUI.DrawTexture(icon, spellIcons[11]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("Paranoia", "scary :D", 11);
}

if(!learnedSpells[11])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
if(!learnedSpells[11] && furySpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[11] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		furySpellPoints--;
	}

icon = new Rect(148, 270, 56, 56);

GUI.DrawTexture(icon, spellIcons[10]);
if(icon.Contains(Event.current.mousePosition)){		
setTipInfo("Insanity", "unko :D", 10);
}

if(!learnedSpells[10])GUI.Box(icon, "", skin.GetStyle("Unlearnedspell"));else GUI.Box(icon, "", skin.GetStyle("Learnedspellframe"));
			
// Spell 10 needs spell 11 learned and fury level 10 or higher.
if(!learnedSpells[10] && learnedSpells[11] && furyLevel >= 10 && furySpellPoints > 0 && GUI.Button(new Rect(icon.x, icon.y, 20, 20), string.Empty, skin.GetStyle("Addbutton")))
	{
		learnedSpells[10] = true;
		connecter.soundCtrl.playSound(10, gameObject.transform.position);
		prepareWritingSpells();
		furySpellPoints--;
	}

}

// Closing the scroll view first puts the tip in window coordinates, so it is not clipped to the
// scroll area.
GUI.EndScrollView ();

if(showTip){
 Player player = connecter.player.GetComponent(typeof(Player)) as Player;
Vector2 vector2 = Event.current.mousePosition + new Vector2(20,0);

// The box grows by 25 pixels for each full 30 characters of description. A 65-character text gives
// 65 / 30 = 2 in integers, so the height is 150.
GUI.Box(new Rect(vector2.x, vector2.y, 200, 100 + TipDescription.Length/30*25), "", skin.GetStyle("SpellTipBox"));

GUI.Label(new Rect(vector2.x, vector2.y, 200, 25),TipName, skin.GetStyle("Inventory_itemstatsgreen"));
GUI.Label(new Rect(vector2.x + 120, vector2.y, 200, 25)," " + player.getSpellCooldown(tipId) + "s",  skin.GetStyle("Inventory_itemstatsgreen"));
GUI.Box(new Rect(vector2.x + 104, vector2.y+2, 16, 16), "", skin.GetStyle("CdIcon"));
GUI.Label(new Rect(vector2.x, vector2.y + 25, 200, 25),TipDescription,  skin.GetStyle("Inventory_itemstatsgreen"));

}

}

}
	
}
	
// Update is called once per frame
void Update () {
	
}

}
