/*
 * Reads lines from a text file opened either from a disk path or from a Resources text asset, and
 * readLine hands out lines until the end, then closes the stream.
 */
using System.IO; 
using System.Text;
using UnityEngine;
public class FileReader
{
	private string fileName; 
	private StreamReader reader; 

	private TextAsset fileText; 

	public void openFileFromFolder(string filePath) { reader = File.OpenText(filePath); } 
	
	public void openFileFromResources(string fileName) 
	{ 
		fileText = Resources.Load(fileName, typeof( TextAsset) ) as TextAsset; 
		if ( fileText == null) { Debug.Log(fileName + " not found or not readable"); return; } 
		// The asset text is re-encoded as ASCII, so non-ASCII characters come back as question
		// marks.
		reader = new StreamReader ( new MemoryStream( Encoding.ASCII.GetBytes(fileText.text))); 
	} 

	private string currentText; 

	public string readLine() 
	{ 
		if(reader == null) 
		{ 
			Debug.Log("File reader not yet initialized!"); 
			return null; 
		} 
		currentText = reader.ReadLine(); 
		if(currentText == null) 
		{ 
			reader.Dispose(); 
			reader = StreamReader.Null; // released at the end; later reads still get null
			return null; 
		} 
		return currentText; 
	} 
}
