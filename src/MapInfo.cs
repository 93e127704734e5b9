/*
 * Holds a map as a width, a height, a player character index and a flat list of element records.
 * It converts that form to and from a grid of MapCell objects, a semicolon-separated text file and
 * JSON. The grid constructor walks every cell and records each MapElement once, even if several
 * cells return it. For warps it stores the warp id in arg0 and the exit id in arg1. The CSV writer
 * and reader use the same column order.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class MapInfo
{
	[System.Serializable]
	public class MapElementInfo
	{
		public string id = "";
		public int x;
		public int y;
		public int r;
		public int arg0=0;
		public int arg1=0;

		public MapElementInfo (string id,int x, int y, int r, int arg0, int arg1)
		{
			this.id = id;
			this.x = x;
			this.y = y;
			this.r = r;
			this.arg0 = arg0;
			this.arg1 = arg1;
		}
	}

	public int width;
	public int height;
	public List<MapElementInfo> data;
	public int playerCharacter;


	public MapInfo()
	{

	}
	public MapInfo(int width, int height, MapCell[,] cells)
	{
		this.width = width;
		this.height = height;

		data = new List<MapElementInfo> ();
		List<MapElement> seenMapElements = new List<MapElement> ();
		// The Contains check skips elements already recorded from an earlier cell. The result is
		// one record per element, in the order cells are enumerated.
		foreach (MapCell cell in cells) {
			MapElement[] elements = cell.getElements ();
			foreach (MapElement element in elements) {
				if (!seenMapElements.Contains (element)) {
					int arg0 = 0;
					int arg1 = 0;
					// For non-warp elements, and for a warp without an exit, the missing ids stay
					// 0, which is also the id of the first warp.
					if (element.getWarp()) {
						arg0 = element.getWarp ().getId ();
						if (element.getWarp ().exit != null) {
							arg1 = element.getWarp ().exit.getId ();
						}
					}
					data.Add (new MapInfo.MapElementInfo (element.id, element.x, element.y, element.rotation, arg0, arg1));
					seenMapElements.Add (element);
				}
			}
		}
	}

	public void createFromCSVFile (string filePath)
	{
		StreamReader reader = new StreamReader (filePath);
		try {
			// The header is width;height with an optional third field for playerCharacter. If the
			// third field is absent, playerCharacter keeps its current value.
			string[] header = (reader.ReadLine ().Split (";".ToCharArray ()));
			width = int.Parse(header[0]);
			height = int.Parse(header[1]);
			if(header.Length>2){
				playerCharacter = int.Parse (header [2]);
			}


			data = new List<MapElementInfo> ();
			// Each following line is id;x;y;r;arg0;arg1. The loop stops once Peek reports end of
			// stream (-1).
			do
			{
				string line = reader.ReadLine ();
				string[] row = line.Split (";".ToCharArray ());
				data.Add(new MapInfo.MapElementInfo(row[0],int.Parse( row[1]),int.Parse( row[2]), int.Parse( row[3]),int.Parse( row[4]),int.Parse( row[5])));
			} while (reader.Peek() != -1);
		} catch {
			// Any read or parse exception ends loading here. Fields and rows assigned before the
			// failure keep their values.
			Debug.Log ("Error al cargar el archivo " + filePath);
		} finally {
			reader.Close ();
		}

	}

	public void saveToCSVFile (string filePath)
	{
		StreamWriter writer = new StreamWriter(filePath);
		// The header always has three fields, so files written here load with playerCharacter set.
		writer.WriteLine(""+width+";"+height+";"+playerCharacter);
		foreach (MapInfo.MapElementInfo element in data) {	
			string row = ""+element.id+";"+element.x+";"+element.y+";"+element.r+";"+element.arg0+";"+element.arg1;
			writer.WriteLine(row); 
		}
		writer.Close();

	}

	public void createFromJson(string json){
		// Replace makes the deserializer build a new data list instead of appending to the
		// existing one.
		Newtonsoft.Json.JsonConvert.PopulateObject (json, this, new Newtonsoft.Json.JsonSerializerSettings { ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace });
	}

	public string getJson(){
		return Newtonsoft.Json.JsonConvert.SerializeObject (this);
	}
}
