/*
 * Question-picking window that shows each entry of MasterHelper.Master_Questions as a toggle and
 * adds a custom-question toggle with a text box. On Next it writes the choice into MasterHelper
 * and calls ToChooseDaShi(3). MasterHelper holds the state shared with other pages: QId is the
 * chosen question's Id, 0 means the custom question and -1 is refused, and Question holds the
 * custom text. FirstLoadData creates transform_txt, which the Next handler and the custom toggle
 * both use.
 */
using BDFramework.Mgr;
using BDFramework.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[UI((int)WindowsID.WIN_PageWenDaTiWen, "Windows/WenDaTiWen")]
public class Window_WenDaTiWen : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("ScrollView/Viewport/question")]
    public Transform transform_question;
    [TransformPath("ScrollView/Viewport/customize")]
    public Transform transform_customize;

    [TransformPath("ScrollView/Viewport/Description")]
    public Transform transform_Description;
    [TransformPath("ScrollView/Viewport/Content")]
    public Transform transform_Content;
    
    [TransformPath("ScrollView/Scrollbar")]
    public Scrollbar _Scrollbar;
    [TransformPath("Next")]
    public UIMessageButton btn_Next;
    
    private Transform transform_txt;
    
    public Window_WenDaTiWen(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();

        // The skin color comes from the saved "SkinColor" preference and falls back to hex e81123.
        var _color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        StatusBar.color = _color;
        TitleBar.color = _color;
        // The checkmarks are tinted on the templates, so every toggle cloned from them in
        // FirstLoadData gets the same color.
        transform_question.Find("Background/Checkmark").GetComponent<Image>().color=_color;
        transform_customize.Find("Background/Checkmark").GetComponent<Image>().color=_color;
        btn_Next.GetComponent<RawImage>().color=_color;

        
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        
        btn_Next.AddClickEvent(() =>
        {
            // QId 0 is the custom question: its text is read from the cloned description box and
            // must be non-empty before it is stored in MasterHelper.Question.
            if (MasterHelper.QId==0)
            {
                var description_txt=transform_txt.GetChild(1).GetComponent<InputField>().text;
                if (string.IsNullOrEmpty(description_txt))
                {
                    CommonUtil.Toast("请简略描述问题！");
                    return;
                }
                MasterHelper.Question=description_txt;
            }
            else if (MasterHelper.QId==-1)
            {
                CommonUtil.Toast("请选择问题！");
                return;
            }
            
            // Reached for a non-empty custom question, or for any QId other than 0 and -1.
            MasterHelper.ToChooseDaShi(3);
            
        });
    }
    
    public override void FirstLoadData()
    {
        // index numbers the list from 1 and ends equal to the question count, so with three
        // questions the labels read 1., 2., 3. and the custom entry gets 4.
        int index = 0;
        foreach (var item in MasterHelper.Master_Questions)
        {
            index++;
            var _transform=GameObject.Instantiate(transform_question);
            _transform.GetChild(1).GetComponent<Text>().text=$"{index}.{item.Title}";
            // Each clone is named by its question Id so FirstLoadData can find it later with
            // Find(QId.ToString()).
            _transform.name = item.Id.ToString();
            // Selecting turns the label white and records QTypeId and QId. Deselecting only turns
            // it grey again and leaves QId as it was.
            _transform.GetComponent<Toggle>().onValueChanged.AddListener((obj) =>
            {
                if (obj)
                {
                    _transform.GetChild(1).GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");
                    MasterHelper.QTypeId = item.QTypeId;
                    MasterHelper.QId = item.Id;
                }
                else
                {
                    _transform.GetChild(1).GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                }
            });
            _transform.gameObject.SetActive(true);
            _transform.SetParent(transform_Content,false);
        }
        //添加自定义问题
        var _customize= GameObject.Instantiate(transform_customize);
        _customize.GetChild(1).GetComponent<Text>().text=$"{index+1}.自定义问题（限一个问题）";
        // The clone is named "0" to match QId 0, so a restored custom choice is found by the same
        // Find lookup.
        _customize.name =0.ToString();
        _customize.GetComponent<Toggle>().onValueChanged.AddListener((obj) =>
        {
            if (obj)
            {
                MasterHelper.QId = 0;
                transform_txt.gameObject.SetActive(true);
                _customize.GetChild(1).GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");
                // The getter assigns 0 before returning it, so the scrollbar is set to 0 and the
                // tween runs from 0 to 0 over half a second.
                DG.Tweening.DOTween.To(() => _Scrollbar.value = 0, v => _Scrollbar.value = v, 0, 0.5f)
                   .SetEase(Ease.InElastic);
            }
            else
            {
                transform_txt.gameObject.SetActive(false);
                _customize.GetChild(1).GetComponent<Text>().color = CommonUtil.HexToColor("323232");
            }
        });
        _customize.gameObject.SetActive(true);
        _customize.SetParent(transform_Content,false);
        
        // The description box is cloned after both toggle kinds, so it sits last under
        // transform_Content. It starts hidden and is shown only while the custom toggle is on.
        transform_txt = GameObject.Instantiate(transform_Description);
        // Custom text stored earlier in MasterHelper.Question is put back into the new box.
        if (!string.IsNullOrEmpty(MasterHelper.Question))
        {
            transform_txt.GetChild(1).GetComponent<InputField>().text = MasterHelper.Question;
        }
        transform_txt.gameObject.SetActive(false);
        transform_txt.SetParent(transform_Content,false);
        // A QId of 0 or more restores the earlier choice by turning its toggle on, which also runs
        // that toggle's listener and sets its label color.
        if (MasterHelper.QId>=0)
        {
            transform_Content.Find(MasterHelper.QId.ToString()).GetComponent<Toggle>().isOn = true;
        }
        
        base.FirstLoadData();
    }
    
    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }
}
