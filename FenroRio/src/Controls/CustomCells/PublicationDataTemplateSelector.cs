/*
 * Picks the cell template for a Publication row: the inscription cell when its DataItem resolves
 * to the PublicationInscription type, and the base publication cell otherwise.
 */
using System;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class PublicationDataTemplateSelector : DataTemplateSelector
    {
        DataTemplate publicationBaseDataTemplate;
        DataTemplate inscriptionPublicationDataTemplate;

        public PublicationDataTemplateSelector()
        {
            // Both templates are built once and returned for every item.
            this.publicationBaseDataTemplate = new DataTemplate(typeof(PublicationBaseCell));
            this.inscriptionPublicationDataTemplate = new DataTemplate(typeof(InscriptionPublicationCell));
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var publication = item as Publication;
            if (publication == null)
                return null;

            try
            {
                var dataItem = publication.DataItem;

                // A null DataItem makes the comparison false, so the base template is used.
                if (dataItem?.GetDataItemTypeByDataItem() == DataItemExtensions.DataItemPreDefinedTypes.PublicationInscription)
                {
                    return this.inscriptionPublicationDataTemplate;
                }
                return this.publicationBaseDataTemplate;
            }
            catch (Exception)
            {
                // An exception while resolving the type also falls back to the base template.
                return this.publicationBaseDataTemplate;
            }
        }
    }
}
