-- 开场引导：向导的两句话，保存后进入家园
GameGuide.StartTutorial()
GameGuide.Dialog(GameGuide.TEXT("欢迎"), GameGuide.TEXT("向导"), "", "xiangdao")
GameGuide.Dialog(GameGuide.TEXT("出发"), GameGuide.TEXT("向导"), "", "xiangdao")
GameGuide.Save()
GameGuide.EndTutorial()
