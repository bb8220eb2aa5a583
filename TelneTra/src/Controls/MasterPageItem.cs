/*
 * Plain data object pairing a Title string with a TargetType.
 */
using System;
using TelneTra.Models;
using Xamarin.Forms;

namespace TelneTra.Controls
{
    public class MasterPageItem
    {
        public string Title { get; set; }

        public Type TargetType { get; set; }
    }
}
