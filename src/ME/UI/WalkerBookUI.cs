/*
 * Shows a two-level book: a chapter view with up to five section buttons per page, and a content
 * view that shows the chosen section's text as two-page spreads. Start hides every panel, and a
 * coroutine waits three seconds before asking the server for the player's fragment count. The
 * reply drives LoadBookData, which spends fragments on sections in data order and groups the
 * unlocked ones into chapter pages. Clicking a section splits its localized text into pages sized
 * by measuring rendered height in contentFirstText, and swipes or buttons turn the spreads.
 * PlayerPrefs keep the last chapter page, button slot and spread, and the first chapter page shown
 * reopens that section.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
	public class WalkerBookUI : Frame
	{
		/// <summary>
		/// Swipe sources, subscribed in DelayOpen and unsubscribed in OnDestroy.
		/// </summary>
		public WalkerDragHandler[] dragHandler; 
		public Animation bookAnimation;
		public WalkerBookChapterItem chapterTemplate;
		public Transform chapterParent;

		public GameObject chapterGo;
		public GameObject contentGo;
		public GameObject backGo;

		public Slider slider;
		public Text sliderText;

		public Image nextChapterImage;
		public Image previousChapterImage;
		public Text chapterText;

		public UguiTweenAlpha chapterTween;

		public Image previousContentImage;
		public Image nextCoutentImage;
		public RawImage contentRawImage;
		public Text contentFirstText;
		public Text contentSecondText;
		public Text contentFirstPageText;
		public Text contentSecondPageText;

		public int textHeight;

		public UguiTweenAlpha contentTween;

		/// <summary>
		/// Fragment count from the server; LoadBookData spends it down, and what is left counts
		/// toward the next locked section.
		/// </summary>
		private long _frag;
		private List<WalkerBookChapterItem> _chapterItem = new List<WalkerBookChapterItem>();

		/// <summary>
		/// Chapter number to a map of section number to data id, for every unlocked section.
		/// </summary>
		private Dictionary<int, Dictionary<int,int>> _bookData = new Dictionary<int, Dictionary<int, int>>();
		/// <summary>
		/// One entry per chapter page holding its 1-based page number, which SetChapterInfo passes
		/// to Strings.GetWalkerBookVars for the page title.
		/// </summary>
		private List<int> _chapterIndex = new List<int>();
		/// <summary>
		/// Data ids shown on each chapter page, at most _chapterCount per page and never mixing two
		/// chapters.
		/// </summary>
		private List<List<int>> _chapterList = new List<List<int>>();
		/// <summary>
		/// Text of each content page for the open section.
		/// </summary>
		private List<string> _contentList = new List<string>();
		/// <summary>
		/// Both the number of section buttons created and the most sections put on one chapter
		/// page.
		/// </summary>
		private int _chapterCount = 5;

		/// <summary>
		/// Zero-based; both are set one below the target and then advanced by the Next methods so
		/// the same display code runs.
		/// </summary>
		private int _nowChapterPage;
		private int _nowContentPage;

		/// <summary>
		/// True until the first section is opened; while set, the section button and spread are
		/// restored from PlayerPrefs.
		/// </summary>
		private bool isFirst = true;

		protected override void Start()
		{
			base.Start();
			chapterGo.SetActive(false);
			contentGo.SetActive(false);
			backGo.SetActive(false);
			ResetShader();
			// The panels stay hidden until DelayOpen finishes its three-second wait.
			StartCoroutine(DelayOpen());
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			for(int i = 0, icount = _chapterItem.Count;i < icount;i++)
			{
				_chapterItem[i].clickHandler -= OnChapterHandler;
			}

			// Unsubscribing handlers that were never added, as when the object is destroyed before
			// DelayOpen ends, has no effect.
			for(int i = 0,icount = dragHandler.Length;i < icount;i++)
			{
				dragHandler[i].DragHandler -= OnDragHandler;
			}
		}

		private void ResetShader()
		{
			// Global shader values apply to every material that reads these names, not only to
			// this UI.
			Shader.SetGlobalColor("_ME_UIColor", Color.white);
			Shader.SetGlobalColor("_ME_EntColor", Color.white);
			Shader.SetGlobalColor("_ME_DecColor", Color.white);
			Shader.SetGlobalColor("_ME_TerColor", Color.white);
			Shader.SetGlobalColor("_ME_FogColor", Color.white);
			Shader.SetGlobalVector("_ME_FogSED", new Vector4(float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue));
			Shader.SetGlobalVector("_ME_FogOrigin", Vector3.zero);
			Shader.SetGlobalVector("_ME_LightDir", Vector3.Normalize(new Vector3(-0.59f, 5.00f, -2.36f)));
			Shader.SetGlobalColor("_ME_LightColor", new Color(1.0f, 1.0f, 1.0f, 1.00f));
		}

		private IEnumerator DelayOpen()
		{		
			yield return new WaitForSeconds(3);

			// Only sends the request; the panels fill in when the reply handler runs.
			GetBookFrag();

			chapterGo.SetActive(true);

			bookAnimation.Play("skill_1");

			for(int i = 0,icount = dragHandler.Length;i < icount;i++)
			{
				// Swipes are hooked only after the wait, so earlier drags do nothing.
				dragHandler[i].DragHandler += OnDragHandler;
			}
		}

		private void GetBookFrag()
		{		
			var sessionID = GameConnection.Send(new pelvavio.game.MessageGetNovelFragmentCountReq());

			GameConnection.RegisterWithSessionID<pelvavio.game.MessageSendNovelFragmentCountNoti>(sessionID,(msg) =>
			{
				var message = msg as pelvavio.game.MessageSendNovelFragmentCountNoti;

				if(message != null)
				{
					_frag = message.count;
					LoadBookData();
					InstanceChapterItems();
					// A stored page 0 becomes -1 here, and OnNextChapterButton advances it back to
					// 0 and renders it; with no pages the guard returns and nothing is shown.
					_nowChapterPage = PlayerPrefs.GetInt("小说章节页码",0) - 1;

					OnNextChapterButton();
				}
			},true);
		}

		private void LoadBookData()
		{
			bool enough = true;

			//计算拥有碎片可解锁的小说章节、小节
			GameData.ForEachWalkerBookData((data) =>
			{
				// Entries are unlocked strictly in the order ForEachWalkerBookData yields them;
				// once one is unaffordable, every later one is skipped even if it costs less.
				// Example: 25 fragments against costs 10, 10, 10 unlock two, leave 5, and show
				// 5/10 as 0.5 and "50.00%".
				if(_frag >= data.count && enough)
				{
					_frag -= data.count;

					if(!_bookData.ContainsKey(data.chapter))
					{
						_bookData.Add(data.chapter,new Dictionary<int, int>());
					}

					_bookData[data.chapter].Add(data.section,data.id);
				}
				else  //碎片不足时，计算进度
				{
					if(enough)
					{
						// Only the first locked entry sets the progress, and a zero cost shows 0;
						// if every entry unlocks, the slider is left as it was.
						float process = data.count == 0 ? 0 : (float)_frag/data.count;
						slider.value = process;
						sliderText.text = (process * 100).ToString("#0.00") + "%";
					}

					enough = false;
				}
			});

			// Chapters are read from 1 upward and the loop ends at the first missing chapter
			// number; within a chapter, sections must be keyed 1 to Count for the indexer lookups
			// to succeed.
			int chapter = 1;
			int section = 1;
			int index = 1;

			//把可解锁的小说章节、小节分页
			while(true)
			{
				if(_bookData.ContainsKey(chapter))
				{
					List<int> list = new List<int>();

					// A full page of five is taken only while more than five sections remain from
					// section; otherwise the rest of the chapter becomes one page. Example: 7
					// sections give pages 1-5 (7 >= 6) and 6-7 (7 < 11), then the next chapter
					// starts.
					if(_bookData[chapter].Count >= section + _chapterCount)//如果一个章节剩下的小节已经够5个
					{
						for(int i = section, icount = section + _chapterCount;i < icount;i++)
						{
							list.Add(_bookData[chapter][i]);
						}

						section += _chapterCount;
						_chapterList.Add(list);
					}
					else//不够5个的时候，也加入到小节list里
					{
						for(int i = section, icount = _bookData[chapter].Count; i <= icount;i++)
						{
							list.Add(_bookData[chapter][i]);
						}

						chapter++;
						section = 1;			
						_chapterList.Add(list);
					}

					// The page number is stored here, not the chapter number.
					_chapterIndex.Add(index);
					index++;
				}
				else  //如果这个章节没数据了，结束循环
				{
					break;
				}
			}		
		}

		private void InstanceChapterItems()
		{
			for(int i = 0;i < _chapterCount;i++)
			{
				// Creates _chapterCount buttons once; SetChapterInfo reuses them for every page.
				var item = Instantiate(chapterTemplate);
				item.gameObject.SetActive(true);
				item.transform.SetParent(chapterParent);
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				item.clickHandler += OnChapterHandler;

				_chapterItem.Add(item);
			}
		}
#region 小说章节界面
		public void OnNextChapterButton()
		{
			// Stops at the last page; with an empty _chapterList nothing happens.
			if(_nowChapterPage + 1 >= _chapterList.Count)
			{
				return;
			}			

			_nowChapterPage++;
			SetChapterInfo();
			SetChapterButtonState();

			bookAnimation.Play("skill_2");
		}

		public void OnPreviousChapterButton()
		{
			if(_nowChapterPage - 1 < 0)
			{
				return;
			}

			_nowChapterPage--;
			SetChapterInfo();
			SetChapterButtonState();

			bookAnimation.Play("skill_3");
		}

		private void SetChapterInfo()
		{
			PlayChapterTween();

			chapterText.text = Strings.GetWalkerBookVars(_chapterIndex[_nowChapterPage],"text");

			for(int i = 0, icount = _chapterItem.Count;i < icount;i++)
			{
				// Buttons past the page's section count are hidden, so a last page of 2 sections
				// shows only the first 2 buttons.
				if(i < _chapterList[_nowChapterPage].Count)
				{
					_chapterItem[i].gameObject.SetActive(true);
					_chapterItem[i].SetInfo(_chapterList[_nowChapterPage][i]);
				}
				else
				{
					_chapterItem[i].gameObject.SetActive(false);
				}
			}

			if(isFirst)
			{
				// On the first page shown, the saved button slot (default 0) is opened as if
				// clicked; OnChapterHandler then clears isFirst.
				OnChapterHandler(_chapterItem[PlayerPrefs.GetInt("小说章节定位")],null);
			}
		}

		private void SetChapterButtonState()
		{
			// Cyan marks a direction with no further page.
			previousChapterImage.color = _nowChapterPage <= 0 ? Color.cyan : Color.white;
			nextChapterImage.color = _nowChapterPage >= _chapterList.Count - 1 ? Color.cyan : Color.white;
		}

		/// <summary>
		/// 小说章节按钮点击回调
		/// </summary>
		/// <param name="ob">小说章节按钮</param>
		/// <param name="ar">参数</param>
		private void OnChapterHandler(object ob,System.EventArgs ar)
		{
			//获取点击按钮
			WalkerBookChapterItem btn = ob as WalkerBookChapterItem;

			if(btn == null)
			{
				return;
			}

			// Saves the current page and the clicked button's slot so the next opening can restore
			// them.
			SetChapter(_nowChapterPage,_chapterItem.IndexOf(btn));

			//关闭章节界面，打开小说内容界面
			chapterGo.SetActive(false);
			contentGo.SetActive(true);
			backGo.SetActive(true);

			//读取小说内容
			string content = Strings.GetWalkerBookVars(btn.id,"desc");
			_contentList.Clear();

			//内容分页
			CalculateText(content,_contentList);

			//读取小说图片
			WalkerBookData data = GameData.LoadWalkerBookData(btn.id);

			if(data != null)
			{
				contentRawImage.texture = Resources.Load<Texture>(data.picture);
			}

			if(isFirst)
			{
				// Restores the saved spread on first open; otherwise -1, so OnNextContentButton
				// lands on spread 0, the picture spread.
				_nowContentPage = PlayerPrefs.GetInt("小说内容",0) - 1;
			}
			else
			{
				_nowContentPage = -1;
			}

			OnNextContentButton();

			isFirst = false;
		}

		/// <summary>
		/// 小说内容分页(2个一页)
		/// </summary>
		/// <param name="content">全文内容</param>
		/// <param name="pages">分页内容list</param>
		private void CalculateText(string content,List<string> pages)
		{
			//先去掉最后无效的空格和转义字符
			content = content.TrimEnd();

			//如果是英语
			bool isEnglish = StringProvider.g.language == "en";

			// Measures the whole text at the box width with no height limit to estimate how many
			// characters fit on one page.
			var rect = contentFirstText.GetGenerationSettings(new Vector2(contentFirstText.rectTransform.rect.size.x,0));            
			var height = contentFirstText.cachedTextGeneratorForLayout.GetPreferredHeight(content,rect) / contentFirstText.pixelsPerUnit;
			// Example: 1000 characters that render 2000 units tall in a 500-unit box give len =
			// 500 / 2000 * 1000 = 250, which the split methods then refine by measuring.
			var len = (int)(contentFirstText.rectTransform.rect.size.y / height * content.Length);

			for(int i = 0;i < content.Length;)
			{
				// Skips spaces and newlines so no page starts with them.
				while(content.IndexOf(" ",i) == i || content.IndexOf("\n",i) == i)
				{
					i++;
				}

				// English text is cut at spaces so words stay whole; other languages are cut at
				// any character.
				var sb = isEnglish ?	//这里区分语言
					CalculateSpaceText(content,i,len,rect) :
					CalculateNoneSpaceText(content,i,len,rect);

				pages.Add(sb);
				// Advances by the page length; whitespace at the start of a page is skipped above
				// before splitting.
				i += sb.Length;
			}
		}

		/// <summary>
		/// 非空格字符拆分
		/// </summary>
		/// <returns>The none space text.</returns>
		/// <param name="content">内容.</param>
		/// <param name="startIndex">起始.</param>
		/// <param name="splitLength">建议拆分长度.</param>
		/// <param name="textGenerationSettings">计算参数.</param>
		private string CalculateNoneSpaceText(string content,int startIndex,int splitLength,TextGenerationSettings textGenerationSettings)
		{		
			//去掉之前结尾的空格和换行
			while(content.IndexOf(" ",startIndex) == startIndex)
			{
				// The suggested length shrinks by each skipped character so the page still ends
				// near the same point.
				startIndex++;
				splitLength--;
			}

			while(content.IndexOf("\n",startIndex) == startIndex)
			{
				startIndex++;
				splitLength--;
			}

			string sb;

			//结尾
			if(content.Length - startIndex <= splitLength)
			{
				// The remaining text is within the suggested length and becomes the last page as
				// it is.
				sb = content.Substring(startIndex,content.Length - startIndex);
			}
			else
			{
				//超出UI范围的文本长度
				sb = content.Substring(startIndex,splitLength);
				//文本可用高度
				var height = contentFirstText.rectTransform.rect.size.y;
				//当前字符串高度
				var cur = contentFirstText.cachedTextGeneratorForLayout.GetPreferredHeight(sb,textGenerationSettings) / contentFirstText.pixelsPerUnit;

				//如果当前字符串高度小于文本可用高度，则循环加一
				if(cur <= height)
				{
					// Grows one character at a time while the text fits and text remains; the last
					// step may overshoot, so one character is dropped afterwards.
					while(cur <= height && startIndex + splitLength < content.Length)
					{
						sb = content.Substring(startIndex,++splitLength);
						cur = contentFirstText.cachedTextGeneratorForLayout.GetPreferredHeight(sb,textGenerationSettings) / contentFirstText.pixelsPerUnit;
					}

					if(cur > height)
					{
						sb = content.Substring(startIndex,--splitLength);
					}
				}//如果当前字符串高度大于文本可用高度，则循环减一
				else
				{
					// Shrinks one character at a time until the measured height fits the box.
					while(cur > height)
					{
						sb = content.Substring(startIndex,--splitLength);
						cur = contentFirstText.cachedTextGeneratorForLayout.GetPreferredHeight(sb,textGenerationSettings) / contentFirstText.pixelsPerUnit;					
					}
				}
			}

			return sb;
		}

		/// <summary>
		/// 空格分割字符拆分方法
		/// </summary>
		/// <returns>The space text.</returns>
		/// <param name="content">内容.</param>
		/// <param name="startIndex">起始.</param>
		/// <param name="splitLength">建议长度.</param>
		/// <param name="textGenerationSettings">计算参数.</param>
		private string CalculateSpaceText(string content,int startIndex,int splitLength,TextGenerationSettings textGenerationSettings)
		{				
			//去掉之前结尾的空格和换行
			while(content.IndexOf(" ",startIndex) == startIndex)
			{
				startIndex++;
				splitLength--;
			}

			while(content.IndexOf("\n",startIndex) == startIndex)
			{
				startIndex++;
				splitLength--;
			}

			string sb;

			//结尾
			if(content.Length - startIndex <= splitLength)
			{
				sb = content.Substring(startIndex,content.Length - startIndex);
			}
			else
			{
				//最接近起始值的空格位置
				int index = content.IndexOf(" ",startIndex + splitLength);
				// With no later space, the cut goes to the end of the text.
				if(index < 0)
				{
					index = content.Length - 1;
				}

				//根据空格位置计算拆分长度
				splitLength = index - startIndex + 1;

				//拆分文本内容
				sb = content.Substring(startIndex,splitLength);
				//文本可用的view大小
				var height = contentFirstText.rectTransform.rect.size.y;
				//当前字符串计算后的高度
				var cur = contentFirstText.cachedTextGeneratorForLayout.GetPreferredHeight(sb,textGenerationSettings) / contentFirstText.pixelsPerUnit;

				//当前字符串高度小于可用高度，则循环增加字符串长度，直到超出可用高度
				if(cur <= height)
				{
					// Each pass extends the cut to the next space after the current end, so pages
					// grow a whole word at a time, with the trailing space kept inside the page.
					while(cur <= height)
					{
						//计算拆分长度
						index = content.IndexOf(" ",startIndex + splitLength);
						if(index < 0)
						{
							index = content.Length - 1;
						}
						splitLength = index - startIndex + 1;

						//拆分文本
						sb = content.Substring(startIndex,splitLength);

						//计算拆分出的文本是否超出可用范围
						cur = contentFirstText.cachedTextGeneratorForLayout.GetPreferredHeight(sb,textGenerationSettings) / contentFirstText.pixelsPerUnit;

						// Reaching the end of the text while it still fits returns the rest as the
						// last page.
						if(cur <= height && startIndex + splitLength >= content.Length)
						{
							return sb;
						}
					}

					//得到超出可用范围的最后一个空格的位置
					index = sb.LastIndexOf(" ",sb.Length - 2);
					//在拆分前前块区域去掉尾部空格的位置
					splitLength -= (sb.Length - index - 1);

					//拆分文本内容，此时拆分出来的文本长度就是制作这个文本块的最长长度
					sb = content.Substring(startIndex,splitLength);
				}//当前字符串高度大于可用高度，则循环减少字符串长度，直到符合可用高度
				else
				{
					// Searching from sb.Length - 2 skips the space at the cut itself. Example: for
					// "aa bb cc " (9 characters) the space at 5 is found, 9 - 5 - 1 = 3 is
					// subtracted, and "aa bb " remains.
					while(cur > height)
					{
						//得到截断的字符串长度的末尾到最近的空格之间的距离
						index = sb.LastIndexOf(" ",sb.Length - 2);
						//然后从起始点加上原长度再减去这个偏移量，则得出文本新的拆分位置
						splitLength -= (sb.Length - index - 1);

						//拆分文本内容
						sb = content.Substring(startIndex,splitLength);

						//计算拆分出的文本是否超出可用范围
						cur = contentFirstText.cachedTextGeneratorForLayout.GetPreferredHeight(sb,textGenerationSettings) / contentFirstText.pixelsPerUnit;					
					}
				}
			}

			return sb;
		}

		public void OnNextContentButton()
		{
			// Spread n shows list entries 2n-1 and 2n, so advancing is allowed only while the next
			// spread's left entry 2n+1 exists. Example: with 3 pages, spreads 0 and 1 exist, and
			// from spread 1 the check 3 >= 3 stops.
			if(_nowContentPage * 2 + 1 >= _contentList.Count)
			{
				return;
			}

			_nowContentPage++;
			SetContentInfo();
			SetContentButtonState();

			bookAnimation.Play("skill_2");
		}

		public void OnPreviousContentButton()
		{
			if(_nowContentPage - 1 < 0)
			{
				return;
			}

			_nowContentPage--;
			SetContentInfo();
			SetContentButtonState();

			bookAnimation.Play("skill_3");
		}

		private void SetContentInfo()
		{
			PlayContentTween();

			SetContent(_nowContentPage);

			// Spread 0 shows the picture on the left; later spreads show entry 2n-1 there, and the
			// right side is blank past the end. Labels number the spread's pages 2n+1 and 2n+2.
			contentRawImage.gameObject.SetActive(_nowContentPage == 0);
			contentFirstText.text = _nowContentPage == 0 ? string.Empty : _contentList[_nowContentPage * 2 - 1];
			contentSecondText.text = _nowContentPage * 2 >= _contentList.Count ? string.Empty : _contentList[_nowContentPage * 2];
			contentFirstPageText.text = (_nowContentPage * 2 + 1).ToString();
			contentSecondPageText.text = (_nowContentPage * 2 + 2).ToString();
		}

		private void SetContentButtonState()
		{		
			previousContentImage.color = _nowContentPage <= 0 ? Color.cyan : Color.white;
			nextCoutentImage.color = _nowContentPage * 2 + 1 >= _contentList.Count ? Color.cyan : Color.white;
		}
#endregion

		private void PlayChapterTween()
		{
			chapterTween.ResetToBeginning();
			chapterTween.PlayForward();
		}

		private void PlayContentTween()
		{
			contentTween.ResetToBeginning();
			contentTween.PlayForward();
		}

		//点击返回按钮回调
		public void OnBackToChapterButton()
		{
			// Returns to the chapter page that was open; the content pages stay until another
			// section is clicked.
			chapterGo.SetActive(true);
			contentGo.SetActive(false);
			backGo.SetActive(false);

			PlayChapterTween();
		}

		//缓存小说阅读进度
		private void SetChapter(int page,int index)
		{
			// Read back by GetBookFrag, SetChapterInfo and OnChapterHandler on the next opening.
			PlayerPrefs.SetInt("小说章节页码",page);
			PlayerPrefs.SetInt("小说章节定位",index);
		}

		private void SetContent(int index)
		{
			PlayerPrefs.SetInt("小说内容",index);
		}

		private void OnDragHandler(bool isLeft)
		{
			// WalkerDragHandler passes true for a rightward swipe, which turns back one spread
			// here.
			if(isLeft)
			{
				OnPreviousContentButton();
			}
			else
			{
				OnNextContentButton();
			}
		}
	}
}
