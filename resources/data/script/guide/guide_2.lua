-- 家园引导：回到家园后指出星石，再让玩家点开设置，保存
GameGuide.WaitForReturnHome()
GameGuide.StartTutorial()
GameGuide.Highlight("主界面", "top/gem", GameGuide.TEXT("星石"), GameGuide.TEXT("向导"), "xiangdao", "")
GameGuide.Click2D("主界面", "buttons/settings", GameGuide.TEXT("点这里"))
GameGuide.Save()
GameGuide.EndTutorial()
