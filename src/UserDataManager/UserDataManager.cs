/*
 * Reads and writes one user data file, as text or as bytes, in a subfolder of the user's personal
 * folder. Awake finds and creates that folder. On macOS, when the chosen location has no file yet,
 * Awake copies a file found at the same subpath directly under the personal folder.
 * itsFileAvailFlag gates every read and write, and I/O errors are ignored.
 */
using UnityEngine;
using System.IO;

public class UserDataManager : MonoBehaviour
{
	[SerializeField]
	private string itsFolderName;
	[SerializeField]
	private string itsFileName;

	private string itsFolderPath;
	private string itsFilePath;
	private bool itsFileAvailFlag = false;

	void Awake()
	{
		string aUsersFolderPath =  System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
		// On the macOS player or editor the data goes into Documents when that folder exists.
		bool isDocumentsFolder = ((Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.OSXEditor));
		string anAppDataFolderPath;
		if (isDocumentsFolder) {
			string aDocuments = Path.Combine(aUsersFolderPath, "Documents");
			anAppDataFolderPath = Directory.Exists(aDocuments) ? aDocuments : aUsersFolderPath;
		}
		else {
			anAppDataFolderPath = aUsersFolderPath;
		}
		itsFolderPath = Path.Combine(Path.Combine(anAppDataFolderPath, "fenrilix"), itsFolderName);
		if (!Directory.Exists(itsFolderPath)) {
			try {
				Directory.CreateDirectory(itsFolderPath);
			}
			catch (System.Exception ) {
				// An empty folder path marks the folder as unusable; the check below and
				// SetFileName then leave file access disabled.
				itsFolderPath = "";
			}
		}
		if (itsFolderPath != "" && itsFileName != "") {
			itsFilePath = Path.Combine(itsFolderPath, itsFileName);
			itsFileAvailFlag = true;
			if (isDocumentsFolder && !File.Exists(itsFilePath)) {
				string aTopFolderPath = Path.Combine(Path.Combine(aUsersFolderPath, "fenrilix"), itsFolderName);
				string anOldFilePath = Path.Combine(aTopFolderPath, itsFileName);
				if (File.Exists(anOldFilePath)) {
					try {
						File.Copy(anOldFilePath, itsFilePath);
					}
					catch (System.Exception ) {
					}
				}
			}
		}
	}

	public void SetFileName(string theFileName)
	{
		if (itsFolderPath != "") {
			itsFileName = theFileName;
			// An empty name disables file access instead of pointing the path at the folder
			// itself.
			if (itsFileName == "") {
				itsFilePath = "";
				itsFileAvailFlag = false;
			}
			else {
				itsFilePath = Path.Combine(itsFolderPath, itsFileName);
				itsFileAvailFlag = true;
			}
		}
	}

	public void WriteString(string theData)
	{
		if (itsFileAvailFlag) {
			try {
				File.WriteAllText(itsFilePath, theData);
			}
			catch (System.Exception ) {
			}
		}
	}

	public string ReadString()
	{
		string aData = "";

		if (itsFileAvailFlag) {
			try {
				aData = File.ReadAllText(itsFilePath);
			}
			catch (System.Exception ) {
			}
		}
		// Returns an empty string both when file access is disabled and when the read fails.
		return aData;
	}

	public void WriteBytes(byte[] theData)
	{
		if (itsFileAvailFlag) {
			try {
				File.WriteAllBytes(itsFilePath, theData);
			}
			catch (System.Exception ) {
			}
		}
	}

	public byte[] ReadBytes()
	{
		byte[] aData = null;

		if (itsFileAvailFlag) {
			try {
				aData = File.ReadAllBytes(itsFilePath);
			}
			catch (System.Exception ) {
			}
		}
		// Returns null when file access is disabled or the read fails.
		return aData;
	}
}
