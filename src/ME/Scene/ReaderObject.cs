/*
 * Loads a saved scene asset and prepares a BinaryReader for the version-specific reader that
 * decodes it. The constructor reads the bytes, takes the leading 4-byte version, asks the scene
 * for a matching IPlanetSceneReader, and wraps the rest in GZip when that reader is compressed.
 * LoadScene and LoadSession share one reader and stream, so they consume data in the order they
 * are called. Any failure is logged and leaves _reader null, and then both load calls do nothing.
 */
using System.IO;
using UnityEngine;
using ME.Assets;
using ICSharpCode.SharpZipLib.GZip;

namespace ME.Scene
{
	// 任意的场景加载器
	public class ReaderObject : System.IDisposable
	{
		private MemoryStream _memoryStream;
		private GZipInputStream _gZipInputStream;
		private BinaryReader _binaryReader;
		private PlanetScene _scene;
		private IPlanetSceneReader _reader;
        public ReaderObject(PlanetScene scene)
		{
			try
			{
				byte[] array = this._ReadBytes(scene.id);
				if (array != null)
				{
					int num = System.BitConverter.ToInt32(array, 0);
					this._scene = scene;
					// Skips the 4 version bytes so the decoder starts at the body.
					this._memoryStream = new MemoryStream(array, 4, array.Length - 4);
					this._reader = this._scene.GetReader(num);
					if (this._reader != null)
					{
						if (this._reader.isCompressed)
						{
							this._gZipInputStream = new GZipInputStream(this._memoryStream);
							this._binaryReader = new BinaryReader(this._gZipInputStream);
						}
						else
						{
							this._binaryReader = new BinaryReader(this._memoryStream);

                        }
                    }
					else
					{
						Debug.LogWarningFormat("VER{0} 找不到该版本的解码器", new object[]
						{
							num
						});
					}
				}
				else
				{
					Debug.LogWarningFormat("fail to open scene {0}", new object[]
					{
						scene.id
					});
				}
			}
			catch (System.Exception exc)
			{
				Debug.LogError(exc);
			}
		}
        /// <summary>
        /// Explicit implementation, so callers reach it through IDisposable, for example with a
        /// using statement.
        /// </summary>
        void System.IDisposable.Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		// 加载场景
		public void LoadScene()
		{
            if (this._reader != null)
            {
				this._reader.LoadScene(this._scene, this._binaryReader);
			}
		}
		// 加载数据
		public void LoadSession()
		{
			if (this._reader != null)
			{
				this._reader.LoadSession(this._scene, this._binaryReader);
			}
		}
		// 读取正文
		private byte[] _ReadBytes(int data_id)
		{
			// Scene id 7 becomes the path data/scenes/data_0007.
			string text = string.Format("{0}/data_{1:0000}", "data/scenes", data_id);
			byte[] result;
			using (var reader = new AssetReader<TextAsset>(text))
			{
				TextAsset textAsset = reader.GetObject();
				if (textAsset != null)
				{
					result = textAsset.bytes;
				}
				else
				{
					ME.Utils.DebugEx.Error("failed open asset {0}", reader);
					result = null;
				}
			}
			return result;
		}
        ~ReaderObject()
		{
			this.Dispose(false);
		}
        protected void Dispose(bool isManaged)
		{
			if (isManaged)
			{
				if (this._memoryStream != null)
				{
					this._memoryStream.Dispose();
					this._memoryStream = null;
				}
				if (this._gZipInputStream != null)
				{
					this._gZipInputStream.Dispose();
					this._gZipInputStream = null;
				}
				if (this._binaryReader != null)
				{
					// The reader is only released, not disposed; the streams it reads from are
					// disposed above.
					this._binaryReader = null;
				}
			}
		}
	}
}
