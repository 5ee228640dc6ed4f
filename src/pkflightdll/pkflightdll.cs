/*
 * Plain data containers for a Unity game, with no behaviour of their own: levels, clothing items,
 * tricks, player skills and totals, play statistics, settings and flip parameters. Some types nest
 * inside others: playerStats holds a skills value, which in turn holds an array of trick.
 */
using System;
using UnityEngine;

namespace pkflightdll {
	public struct levelSelected {
		public int index;
		public string mode;
	}

	public struct moveHeroStats {
		public bool letJump;
		public bool letFlip;
	}

	/// <summary>
	/// Serializable lets Unity save cloth values and show their fields in the inspector.
	/// </summary>
	[Serializable]
	public struct cloth {
		public clothType type;
		public Mesh mesh;
		public Material material;
		public Sprite image;
		public int price;
		public bool purchased;
	}

	public enum clothType {
		small,
		big
	}

	[Serializable]
	public struct level {
		/// <summary>
		/// HideInInspector keeps bestScore serialized but hides it from the inspector.
		/// </summary>
		[HideInInspector]
		public int bestScore;
		public string name;
		public Sprite image;
		public Sprite lockedImage;
		public bool unlocked;
		public int price;
	}

	public struct trick {
		public bool unlocked;
		public int price;
	}

	public struct screenSize {
		public int width;
		public int height;
	}

	public struct skills {
		/// <summary>
		/// Arrays are reference types, so copying a skills value copies only the reference, and
		/// both copies share one trick array.
		/// </summary>
		public trick[] trick;
		public int jumpPower;
		public int flipSpeed;
	}

	public struct playerStats {
		/// <summary>
		/// Being a struct, heroSkills is copied whole whenever a playerStats value is assigned.
		/// </summary>
		public skills heroSkills;
		public int coinCount;
		public int topClothSelectedIndex;
		public int bottomClothSelectedIndex;
		public int footClothSelectedIndex;
	}

	public struct statistics {
		public int totalScore;
		public int jumps;
		public int doubleFlips;
		public int tripleFlips;
		public int falls;
		public int completedMathes;
		public int totalCoinsReceived;
		public float maximumHeight;
		public int timeInTheGame;
	}

	public struct gameSettings
	{
		public string textureQuailityLevel;
		public string renderFog;
		public bool cameraInverted;
		public string screenResolutionLevel;
		public screenSize screenResolutionSizeDefault;
		public float defaultCameraSpeed;
		public float cameraRotationSpeedFactor;
	}

	public struct flipOptions
	{
		public string flipSide;
		public float startAngle;
		public Vector3 rotateAroundVector;
		public Vector3 rotateDirection;
		public Vector3 rotateFlipDirection;
		public Vector3 horizontalBarRotateDot;
		public bool isHorizontalBar;
		/// <summary>
		/// Transform is a reference, so copies of these options point at the same scene object.
		/// </summary>
		public Transform horizontalbarTransform;
		public string firstTrick;
		public string twoTrick;
		public bool isMoon;
		public bool isHandStay;
	}

	public struct flipPositionOptions
	{
		public Vector3 position;
		public string direction;
		public bool isHorizontalBar;
		public Transform horizontalbarTransform;
		public bool isMoon;
	}
}
