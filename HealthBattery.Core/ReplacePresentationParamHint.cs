/*
 * Presentation hint carrying a view-model type together with navigation parameters flattened from
 * an object into a name-to-text dictionary.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HealthBattery.Core
{
    public class ReplacePresentationParamHint : MvxPresentationHint
    {
        public ReplacePresentationParamHint(Type type,object passedParams)
        {
            Type = type;
            // Each public property of passedParams becomes one entry, keyed by property name with
            // its value's ToString text, so new { Id = 5 } gives {"Id": "5"}. Both passedParams
            // and every property value must be non-null.
            NavigationParameters = passedParams.GetType().GetProperties()
            .ToDictionary(x => x.Name, y => y.GetValue(passedParams, null).ToString());

        }



        public Type Type { get; set; }

        public Dictionary<string, string> NavigationParameters { get; set; }
    }

    public class ReplacePresentationParamHint<TViewModel> : ReplacePresentationParamHint
        where TViewModel : IMvxViewModel
    {
        public ReplacePresentationParamHint(object passedParams) : base(typeof(TViewModel), passedParams)
        {
        }
    }
}
