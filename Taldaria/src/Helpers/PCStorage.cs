/*
 * Reads and writes whole text files in a "cache" subfolder of PCLStorage's local storage. SaveTask
 * creates the folder if needed and overwrites any file of the same name. GetTask opens both the
 * folder and the file, and throws if either is missing.
 */
using Taldaria.Settings;
using PCLStorage;
using System;
using System.Threading.Tasks;

namespace Taldaria.Helpers
{
	public class PCStorage{
		public async static Task SaveTask(string filename, string encryptedstring){

			IFolder rootFolder = PCLStorage.FileSystem.Current.LocalStorage;

			IFolder folder = await rootFolder.CreateFolderAsync("cache",
				CreationCollisionOption.OpenIfExists);

			IFile file = await folder.CreateFileAsync(filename,
                CreationCollisionOption.ReplaceExisting);

			await file.WriteAllTextAsync(encryptedstring);
		}

		public async static Task<string> GetTask(string filename){
			IFolder rootFolder = PCLStorage.FileSystem.Current.LocalStorage;

			IFolder folder = await rootFolder.GetFolderAsync ("cache");

			IFile file = await folder.GetFileAsync(filename);

			string text = await file.ReadAllTextAsync();

			return text;
		}
	}
}
