using System;
namespace TalmeLix.View
{
	using TalmeLix.Resources;
	using System.Collections.Generic;
	using Xam.Plugin.SimpleAppIntro;
	using Xamarin.Forms;

	public class WelcomePage : AnimatedSimpleAppIntro
	{
		public WelcomePage(IEnumerable<Slide> slides) : base(slides)
		{
			// All four colour keys must resolve to Color values, or none of the styling, button
			// handlers, texts or flags below are applied and the intro keeps the library defaults.
			if (Application.Current.Resources.TryGetValueDeep("Snow", out object snow) &&
				Application.Current.Resources.TryGetValueDeep("Tangerine", out object tangerine) &&
				Application.Current.Resources.TryGetValueDeep("Renroto", out object renroto) &&
				Application.Current.Resources.TryGetValueDeep("Wolf", out object wolf) &&
				snow is Color snowC && tangerine is Color tangerineC && renroto is Color renrotoC && wolf is Color wolfC)
			{
				this.BarColor = snowC.ToHexString();
				this.SkipButtonBackgroundColor = snowC.ToHexString();
				this.DoneButtonBackgroundColor = snowC.ToHexString();
				this.NextButtonBackgroundColor = snowC.ToHexString();

				this.SkipButtonTextColor = tangerineC.ToHexString();
				this.DoneButtonTextColor = tangerineC.ToHexString();
				this.NextButtonTextColor = tangerineC.ToHexString();

				// Skip and done share one handler, so leaving early and finishing both stop the
				// intro from showing again.
				this.OnSkipButtonClicked = this.OnWelcomeScreenFinished;

				this.OnDoneButtonClicked = this.OnWelcomeScreenFinished;

				this.NextButtonImage = "arrow_right_tangerine.png";
				this.SkipText = AppResources.button_skip;
				this.DoneText = AppResources.button_done;
				this.ShowPositionIndicator = true;
				this.ShowSkipButton = true;
				this.ShowNextButton = true;

				// Slides passed in are restyled here, so any colours or fonts set by the caller
				// are overwritten.
				foreach (Slide slide in this.Slides)
				{
					slide.Color = snowC.ToHexString();
					slide.TitleTextColor = renrotoC.ToHexString();
					slide.DescriptionTextColor = wolfC.ToHexString();
					slide.TitleFontAttributes = FontAttributes.Bold;
					slide.DescriptionFontAttributes = FontAttributes.None;
					slide.TitleFontSize = 24;
					slide.DescriptionFontSize = 16;
				}
			}
		}

		private void OnWelcomeScreenFinished()
		{
			Console.Write("Finished the welcome screen");

			// Only this flag is changed here; closing the intro is left to the caller.
			Settings.ShowWelcomeScreen = false;
		}
	}
}
