namespace AnyThinkAds.Api
{
		/// <summary>
		/// NativeAd样式构建类
		/// </summary>
		public class ATNativeConfig
		{
				/// <summary>
				/// 整体自渲染模版的容器view
				/// </summary>
				public ATNativeItemProperty parentProperty;

				/// <summary>
				/// Icon图
				/// </summary>
				public ATNativeItemProperty appIconProperty;

				/// <summary>
				/// 主图
				/// </summary>
				public ATNativeItemProperty mainImageProperty;

				/// <summary>
				/// 标题
				/// </summary>
				public ATNativeItemProperty titleProperty;

				/// <summary>
				/// 描述
				/// </summary>
				public ATNativeItemProperty descProperty;

				/// <summary>
				/// 广告Logo
				/// </summary>
				public ATNativeItemProperty adLogoProperty;

				/// <summary>
				/// CTA按钮
				/// </summary>
				public ATNativeItemProperty ctaButtonProperty;

				/// <summary>
				/// Dislike按钮
				/// </summary>
				public ATNativeItemProperty dislikeButtonProperty;
		}
}
