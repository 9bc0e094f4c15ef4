using UnityEngine;
using System;

public class CodexManager : MonoBehaviour{
	DataManager dataManager;
	
	public GameObject content;
	RectTransform contentRect;					//RectTransform of content, stored in Init
	
	public GameObject codexPanel;				//The panel with text. can only be active if an button with codex paramaters is pressed
	UICodexPanel codexPanelScript;				//script on codexPanel for easy access

	public void Init(DataManager dataManager){
		this.dataManager = dataManager;
		contentRect = content.GetComponent<RectTransform>();
		codexPanel = transform.Find("CodexPanel").gameObject;
		codexPanelScript = codexPanel.GetComponent<UICodexPanel>();
	}

	public void InstantiateCodex(){
		int childs = content.transform.childCount;
		if (childs > 0){
			for(int i = 0; i < childs; i++) Destroy(content.transform.GetChild(i).gameObject);
		}

		int ei = 0;
		InstantiateTag(CodexTags.Items, ei++);

		foreach(Buyable buyableType in Enum.GetValues(typeof(Buyable))){	//for each Buyable
			GameObject uiCodexElement = Instantiate(Resources.Load("Prefabs/UICodexElement", typeof(GameObject)), content.transform) as GameObject;       //Create a button object parented to content
			uiCodexElement.transform.localScale = Vector3.one;                                       //Ensure it has the right scale

			UICodexElement uiCESript = uiCodexElement.GetComponent<UICodexElement>();
			uiCESript.Init(this, buyableType);
						
			RectTransform uiRectTransform = uiCodexElement.GetComponent<RectTransform>();       //Modify its size and position
			uiRectTransform.anchoredPosition = RectPosition(ei);
			ei++;
		}
		
		ei++;
		InstantiateTag(CodexTags.Enemies, ei++);

		foreach(EnemyType enemyType in dataManager.things.EnemyCodexSorted()){	//for each EnemyType
			GameObject uiCodexElement = Instantiate(Resources.Load("Prefabs/UICodexElement", typeof(GameObject)), content.transform) as GameObject;       //Create a button object parented to content
			uiCodexElement.transform.localScale = Vector3.one;                                           //Ensure it has the right scale
							
			UICodexElement uiCESript = uiCodexElement.GetComponent<UICodexElement>();
			uiCESript.Init(this, enemyType);

			RectTransform uiRectTransform = uiCodexElement.GetComponent<RectTransform>();       //Modify its size and position
			uiRectTransform.anchoredPosition = RectPosition(ei);
			ei++;
		}

		ei++;
		InstantiateTag(CodexTags.Bosses, ei++);

		foreach(BossType bossType in dataManager.things.BossCodexSorted()){	//for each BossType
			GameObject uiCodexElement = Instantiate(Resources.Load("Prefabs/UICodexElement", typeof(GameObject)), content.transform) as GameObject;       //Create a button object parented to content
			uiCodexElement.transform.localScale = Vector3.one;                                           //Ensure it has the right scale
							
			UICodexElement uiCESript = uiCodexElement.GetComponent<UICodexElement>();
			uiCESript.Init(this, bossType);
							
			RectTransform uiRectTransform = uiCodexElement.GetComponent<RectTransform>();       //Modify its size and position
			uiRectTransform.anchoredPosition = RectPosition(ei);
			ei++;
		}

		ei++;
		InstantiateTag(CodexTags.BossItems, ei++);

		foreach(BossItem bossItem in Enum.GetValues(typeof(BossItem))){	//for each BossItem
			if(bossItem == BossItem.Nothing) continue;
					
			GameObject uiCodexElement = Instantiate(Resources.Load("Prefabs/UICodexElement", typeof(GameObject)), content.transform) as GameObject;       //Create a button object parented to content
			uiCodexElement.transform.localScale = Vector3.one;                                           //Ensure it has the right scale

			UICodexElement uiCESript = uiCodexElement.GetComponent<UICodexElement>();
			uiCESript.Init(this, bossItem);
					
			RectTransform uiRectTransform = uiCodexElement.GetComponent<RectTransform>();       //Modify its size and position
			uiRectTransform.anchoredPosition = RectPosition(ei);
			ei++;
		}

		contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 100 * ei);     //Resize content to fit all buttons
	}
	
	public void LoadCodexPanel(Buyable buyableType){
		codexPanel.SetActive(true);
		codexPanelScript.UpdateText(buyableType);
	}

	public void LoadCodexPanel(EnemyType enemyType){
		codexPanel.SetActive(true);
		codexPanelScript.UpdateText(enemyType);
	}
	
	public void LoadCodexPanel(BossType bossType){
		codexPanel.SetActive(true);
		codexPanelScript.UpdateText(bossType);
	}

	public void LoadCodexPanel(BossItem bossItem){
		codexPanel.SetActive(true);
		codexPanelScript.UpdateText(bossItem);
	}
	
	Vector2 RectPosition(int i){
		return new Vector2(0, -100 * i);
	}

	void InstantiateTag(CodexTags codexTag, int i){
		GameObject uiTag = Instantiate(Resources.Load("Prefabs/UITag", typeof(GameObject)), content.transform) as GameObject;       //Create a tag object parented to content
		uiTag.transform.localScale = Vector3.one;

		UITag uiTagSript = uiTag.GetComponent<UITag>();
		uiTagSript.Init(codexTag);
						
		RectTransform uiRectTransform = uiTag.GetComponent<RectTransform>();       //Modify its size and position
		uiRectTransform.anchoredPosition = RectPosition(i);
	}
}
