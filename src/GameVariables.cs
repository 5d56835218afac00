/*
 * Static data tables. They hold two sets of level start and end dialogue, a mutable car color and
 * wheel offset, a car order given as names and numbers, loading hints, and an app store flag.
 */
using UnityEngine;

public class GameVariables{

public static bool isReadyForAppStore = false ;

/// <summary>
/// Both this array and levelEndDialogue hold 15 entries, so valid indexes run from 0 to 14 and an
/// index of 15 or more throws.
/// </summary>
public static string[] levelStartDialogue = {
	"You are being followed , reach the safe area and we can modify your car!",
	
	"Reach the restaurant and collect evidence of an ongoing drug deal. ",
	
	"Take pictures at crime scene before cops reach the place.",
	
	"Damn! Cops are all over the place, get me another evidence and John Good luck!",
	
	"Get the point on your gps fast! Reach here in time.",
	
	"Good now hit the guy in this car..He will lead us to bigger things.",
	
	"Leave this guy we last captured, at a safe place.",
	
	"The guy we caught gave us valuable information. Reach destination fast.",
	
	"Another Valuable asset. Get him John.",
	
	"Your life is in danger John, crooked cops are looking for you. Get to the safe place fast.",
	
	"Shit they are onto us. Leave and get to a safe place now John",
	
	"I have Lana now John and you cant help her..",
	
	"I have to meet this guy who works for Valihini as he can lead me to Lana's location",
	
	"He is getting away! I can get him. I have to save Lana",
	
	"Drop these goods as much as possible. Good luck."
};

/// <summary>
/// Same length as levelStartDialogue. The last entry is a short label, not a story line.
/// </summary>
public static string[] levelEndDialogue ={
	"Good! You still got it. I am Lana and I will help you along for your revenge. Lets head to garage for a makeover of your car.. ", 
	
	"Good this will help us in bringing these guys down.",
	
	"Great now send it over so that I can have a look.",
	
	"You made it alive! Congratulations",
	
	"Thank god you made it.",
	
	"Great! he will prove to be a great asset.",
	
	"Good now FBI can handle the case. ",
	
	"Great John we are on the right track now.",
	
	"Great keep up the good work.Now the crime is going to go down.",
	
	"Now sit tight John I will see what I can do.",
	
	"We are being followed John. Valihini knows about our location. ",
	
	"She was in another car John.. Now You can never catch me..Muhahaha",
	
	"Lana is being taken away. I need to save her.",
	
	"Thanks so much John for now I will hide somewhere safe before you get to Valihini. ",
	
	"Chase Mission."
};

/// <summary>
/// The second dialogue set also has 15 entries, indexed 0 to 14.
/// </summary>
public static string[] levelTwoStartDialogue = {
	"I have to reach plaza if I want information to get Valihini.",
	
	"More deals to crack before I reach Valihini.",
	
	"I am coming for you John!!",
	
	"Valihini is taking off..this is my only chance to get him",
	
	"Valihini's men are furious over his arrest. I better run from here.",
	
	"I have to get out of this area before these crooked cops get me.",
	
	"They have blocked my only exit. I really have to drive my best here.",
	
	"They are all over the place. I would need greater speed here.",
	
	"I have to reach Lana she is back in the city.",
	
	"I got the guy who was tipping about you in the whole mafia!",
	
	"He ratted me out last time Lana, I need to change my place fast.",
	
	"I have to get this guy He is one of the mafia's",
	
	"He is another major politician , he cannot get away from me now.",
	
	"He is the last guy left now..",
	
	"Take down as many enemy cars as possible. Good Luck."};
	
	/// <summary>
	/// Also 15 entries long; as in the first end set, the last one is a label.
	/// </summary>
	public static string[] levelTwoEndDialogue={
	"This city is under a curfew I guess. Better get it done fast",
	
	"Done nice and smooth.",
	
	"Phew! I managed to escape.",
	
	"I got you Valihini and now I will take down all your men one by one.",
	
	"Phew I made it.",
	
	"Its not over yet!",
	
	"I am still not out yet.",
	
	"I hope I am safe now.",
	
	"Lets go Lana, this city is going crazy after Valhinis arrest.",
	
	"Now sleep with the crabs!",
	
	"Great John you made it out of there.",
	
	"Great now only two left",
	
	"Job done Lana now the last guy of the lot.",
	
	"Finally its all over. The city is safe from these criminals.",
	
	"Chase Mission."
};

	/// <summary>
	/// Static and writable, so a value set here stays until it is changed again or the app
	/// restarts.
	/// </summary>
	public static Color gvCarColor = Color.white;

	public static float gvWheelOffset;

	/// <summary>
	/// Both arrays list the same 14 cars in the same order, and each number in carSequenceIndex
	/// equals the digits of the name at that position; entry 0 is Car07 and 7. An edit to one needs
	/// the same edit to the other.
	/// </summary>
	public static string[] carSequence = {"Car07","Car04","Car02","Car06","Car01","Car03","Car05","Car08","Car09","Car12","Car11","Car10","Car13","Car14" };
	public static int[] carSequenceIndex = {7,4,2,6,1,3,5,8,9,12,11,10,13,14};


	/// <summary>
	/// Five hints, indexes 0 to 4.
	/// </summary>
	public static string[] loadingHints ={
		"Tip: Feeling slow? Upgrade your car's speed in garage.",

		"Tip: Get 3 stars in each level to unlock cars!",

		"Tip: Counter-steer when taking turns to maintain speed.",

		"Tip: Endless Cops chase in Dropout missions!",

		"Tip: Attack the enemy car sideways for maximum damage!"
	};
}
