/*
 * Weather cell showing one current condition: a type label and an amount label.
 */
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.UI.Controls;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Cells.Weather
{
    public class CurrentConditionsWeatherCell : Cell
    {
        [SerializeField]        
        private TextMeshProUGUI m_lblConditionAmount;

        [SerializeField]
        private TextMeshProUGUI m_lblConditionType;

        public void SetCondition(string conditionType, string conditionAmount)
        {
            // Any '*' in the amount replaces it with the localized CP_WEATHER_NA copy. The amount
            // must not be null, since Contains is called on it.
            m_lblConditionAmount.text = conditionAmount.Contains("*")? AppContent.LocaleManagerInstance.GetCopy("CP_WEATHER_NA") : conditionAmount;            
            m_lblConditionType.text = conditionType;
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
