/*
 * Lists fixed integer indexes for an item table and a language table, each with an INFO enum
 * holding its X and Y lengths.
 */
using UnityEngine;

public enum TABLE_ITEM_INFO {
	/// <summary>
	/// TABLE_ITEM_X tops out at PARAM_5 = 13, one below X_MAX_LENGTH 14, and TABLE_ITEM_Y at
	/// BOOKMARK = 14, one below Y_MAX_LENGTH 15.
	/// </summary>
	X_MAX_LENGTH = 14,
	Y_MAX_LENGTH = 15,
}

public enum TABLE_ITEM_X {
	ID = 0,
	TYPE = 1,
	ATLAS = 2,
	ICON = 3,
	NAME_ID = 4,
	/// <summary>
	/// Indexes 5 and 7 have no member, so the values skip from 4 to 6 to 8.
	/// </summary>
	DESCRIPTION_ID = 6,
	PARAM_0 = 8,
	PARAM_1 = 9,
	PARAM_2 = 10,
	PARAM_3 = 11,
	PARAM_4 = 12,
	PARAM_5 = 13,
}

public enum TABLE_ITEM_Y {
	GOLD = 0,
	GEM = 1,
	HEART = 2,
	STORYPEN = 3,
	STORYPEN_L = 4,
	STORYPEN_R = 5,
	HINTCANDY = 6,
	HEART_S = 7,
	HEART_F = 8,
	CABINET_S = 9,
	CABINET_M = 10,
	CABINET_L = 11,
	TICKET_C = 12,
	TICKET_P = 13,
	BOOKMARK = 14,
}

public enum TABLE_LANG_INFO {
	X_MAX_LENGTH = 16,
	Y_MAX_LENGTH = 110,
}

public enum TABLE_LANG_X {
	KO = 0,
	EN = 1,
	JA = 2,
	ZH_CN = 3,
	ZH_TW = 4,
	PT = 5,
	ES = 6,
	DE = 7,
	RU = 8,
	AR = 9,
	FR = 10,
	ID = 11,
	IT = 12,
	VI = 13,
	HI = 14,
	TH = 15,
}

public enum TABLE_LANG_Y {
	NAME = 0,
	S = 1,
	/// <summary>
	/// E = 109 is one below Y_MAX_LENGTH 110, and TABLE_LANG_X ends at TH = 15, one below
	/// X_MAX_LENGTH 16.
	/// </summary>
	E = 109,
}
