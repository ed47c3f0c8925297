// The start: it does the engine's part, loading the title and running frames, and acts as a player
// would: New Game, a first attempt that ends in the kill zone, a second that reaches the level end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

const float dt = 0.02f;
Dictionary<Text, string> texts = new Dictionary<Text, string>();
Dictionary<GameObject, bool> panels = new Dictionary<GameObject, bool>();
GameObject player = null;
int attempts = 0;
bool ended = false;

Scenes.Install();
SceneManager.LoadScene(0);
for (int frame = 0; !(ended && SceneManager.GetActiveScene().buildIndex == 0); frame++)
{
	if (frame == 50)
	{
		Console.WriteLine("New Game tapped");
		GameObject.Find("GameStart").GetComponent<GameStart>().onNewGame();
	}
	GameObject p = GameObject.FindGameObjectWithTag("Player");
	if (p && p != player)
	{
		player = p;
		attempts++;
	}
	if (p && p.GetComponent<PlayerControl>().receiveInput)
	{
		Vector3 pos = p.transform.position + new Vector3(5 * dt, 0, 0);
		if (attempts == 1 && pos.x >= 20) pos.y = -5;
		p.transform.position = pos;
	}

	Engine.Step(dt);

	foreach (GameObject o in Engine.objects)
	{
		Text t = o.GetComponent<Text>();
		string s;
		if (t && o.activeInHierarchy && t.text != "" && !(texts.TryGetValue(t, out s) && s == t.text))
		{
			Console.WriteLine(string.Format("{0,6:0.00}s label {1}: {2}", Time.time, o.name, t.text));
			texts[t] = t.text;
		}
		if (!o.name.EndsWith("Panel")) continue;
		bool shown;
		if (o.activeSelf && !(panels.TryGetValue(o, out shown) && shown))
			Console.WriteLine(string.Format("{0,6:0.00}s panel shown: {1}", Time.time, o.name));
		panels[o] = o.activeSelf;
	}
	if (SceneManager.GetActiveScene().buildIndex == 2) ended = true;
}
Console.WriteLine("back at the title after " + attempts + " attempts");
